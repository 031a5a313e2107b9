/*
 * Plain data holders: POI carries an ID, text and two string lists, choice and choiceEvent, which
 * its constructor creates empty; POIHeader holds a requirements string.
 */
using System.Collections.Generic;

public class POI
{
    public string ID;
    public string text;
    public List<string> choice;
    public List<string> choiceEvent;

    public POI()
    {
        choice = new List<string>();
        choiceEvent = new List<string>();
    }
}

public class POIHeader
{
    public string requirements;

    public POIHeader() { }
}

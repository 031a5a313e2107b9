using UnityEngine;

/// <summary>
/// Names for the stops of endless mode: a first part and a city's or a town's ending.
/// </summary>
public static class NameGenerator
{
    static readonly string[] Firsts = { "Ash", "Rust", "Bone", "Cinder", "Dust", "Grim", "Hollow", "Raven" };
    static readonly string[] CityEnds = { " City", "ville", "burg" };
    static readonly string[] TownEnds = { " Creek", " Springs", " Crossing" };

    public static string GenerateNewName(bool city)
    {
        string[] ends = city ? CityEnds : TownEnds;
        return Firsts[Random.Range(0, Firsts.Length)] + ends[Random.Range(0, ends.Length)];
    }
}

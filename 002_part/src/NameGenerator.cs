using System;

/// <summary>
/// Names for the stops of endless mode.
/// </summary>
public static class NameGenerator
{
    public static string GenerateNewName(bool city)
    {
        throw new NotImplementedException();
    }
}

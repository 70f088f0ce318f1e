/*
 * Serializable major.minor.patch triple; Check is true only when all three parts match, so 1.0.1
 * checked against 1.0.0 is false.
 */
using System;

[Serializable]
public class DataVersion
{
    int MAJOR;
    int MINOR;
    int PATCH;

    public DataVersion(int major, int minor, int patch)
    {
        MAJOR = major;
        MINOR = minor;
        PATCH = patch;
    }

    public bool Check(DataVersion version)
    {
        return (MAJOR == version.MAJOR && MINOR == version.MINOR && PATCH == version.PATCH);
    }
}

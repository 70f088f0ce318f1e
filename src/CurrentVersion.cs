/// <summary>
/// Builds the DataVersion 1.0.1 that saved versions are checked against.
/// </summary>
public class CurrentVersion
{
    private const int MAJOR = 1;
    private const int MINOR = 0;
    private const int PATCH = 1;

    public static DataVersion Build()
    {
        return new DataVersion(MAJOR, MINOR, PATCH);
    }
}

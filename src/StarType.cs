/// <summary>
/// The numeric suffix equals the underlying value (Star0 is 0, Star6 is 6); StarInfo.Level casts
/// the type to int.
/// </summary>
public enum StarType
{
    Star0,
    Star1,
    Star2,
    Star3,
    Star4,
    Star5,
    Star6,
}

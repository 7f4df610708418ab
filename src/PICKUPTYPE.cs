/// <summary>
/// The kinds of pickup; BOOST, valued 1, is the only one.
/// </summary>
public enum PICKUPTYPE
{
    BOOST= 1,
}

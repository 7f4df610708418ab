using UnityEngine;



/// <summary>
/// These are the states an AI driver can be in.
/// </summary>
public enum AI_State
{
    NORMAL,
    AVOID,
    OVERTAKE,
}

public enum PICKUPTYPE
{
    /// <summary>
    /// Starts at 1, so a default value of 0 matches no pickup type.
    /// </summary>
    BOOST= 1,
}

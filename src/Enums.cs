/*
 * Declares the fixed value sets for distortion colours, callers, recipients and the four order
 * states.
 */
using UnityEngine;

public enum DistortionEnum
{
    RED,
    GREEN,
    BLUE,
    BLACK
}

public enum RecipientEnum
{
    STALIN,
    LENIN,
    PUTIN,
    RASPUTIN,
    GORBACHEV
}

public enum CallerEnum
{
    NIXON,
    REAGAN,
    LINCOLN,
    ROOSEVELT,
    JFK
}

public enum OrderState
{
    UNPLACED,
    PLACED,
    COMPLETED,
    FAILED
}

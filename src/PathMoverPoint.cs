/// <summary>
/// Declares path point actions and path orientations: distance, X or Y.
/// </summary>
public enum PathMoverPointAction
{
    NONE,
    WALK,
    JUMP,
    FALL
}

public enum PathOrientation
{
    DISTANCE,
    X,
    Y
}

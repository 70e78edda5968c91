/// <summary>
/// Contract of two parameterless methods, Trigger and Reset, for triggerable objects.
/// </summary>
public interface ITriggerable
{
    void Trigger();
    void Reset();
}

/// <summary>
/// Contract with one parameterless Hit method for destructible objects.
/// </summary>
public interface IDestructible
{
	void Hit();
}

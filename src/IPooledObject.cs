/// <summary>
/// Marks the objects that ObjectPoolingManager hands out again and again.
/// </summary>
public interface IPooledObject
{
}

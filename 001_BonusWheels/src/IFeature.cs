// A feature manager that registers with FD; FD reads its bool IsAvailable property where it has one.
public interface IFeature
{
}

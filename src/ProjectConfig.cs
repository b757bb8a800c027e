/// <summary>
/// Declares no members, so an instance carries neither data nor behaviour.
/// </summary>
public class ProjectConfig
{
}

/// <summary>One entry of the prefab library.</summary>
public class PrefabConfig
{
}

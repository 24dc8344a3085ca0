/// <summary>
/// A person who panics, flees to safe points and can be hit: an AnimalScript under the name its
/// callers use.
/// </summary>
public class NPCScript : AnimalScript {
}

/// <summary>
/// An enemy: a WildAnimal under the name its callers use.
/// </summary>
public class EnemyAI : WildAnimal {
}

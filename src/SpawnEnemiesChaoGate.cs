/// <summary>
/// The Chaos Gate spawner: the story spawner's waves, ready-go start and black ghosts.
/// </summary>
public class SpawnEnemiesChaoGate : SpawnEnemiesTest
{
}

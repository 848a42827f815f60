/*
 * Death message kinds; PlayState listens under each name's ToString text.
 */
namespace TacticalSpacePC.Modules
{
    public enum TS_MessageType
    {
        EnemyDeath,
        PlayerDeath
    }
}

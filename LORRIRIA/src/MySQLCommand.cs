/*
 * Declares an empty internal class, MySQLCommand, with no members.
 */
namespace LORRIRIA
{
    class MySQLCommand
    {
    }
}

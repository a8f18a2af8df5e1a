/*
 * Pairs a group's key with its name, both kept as strings.
 */
namespace VelvaTro
{
    public class GroupModel
    {
        public string Group_name { get; set; }
        public string Group_pk { get; set; }
    }
}

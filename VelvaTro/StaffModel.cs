/*
 * Holds a staff record as five strings, staff_password among them, with the group given by
 * fk_group_pk.
 */
namespace VelvaTro
{
    public class StaffModel
    {
        public string fk_group_pk { get; set; }
        public string staff_name { get; set; }
        public string staff_number { get; set; }
        public string staff_password { get; set; }
        public string staff_pk { get; set; }
    }
}

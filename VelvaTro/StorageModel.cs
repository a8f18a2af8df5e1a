/*
 * Holds a storage area's identifiers, type and area figures as five strings.
 */
namespace VelvaTro
{
    public class StorageModel
    {
        public string Id { get; set; }
        public string Storagemodel_Area { get; set; }
        public string Storagemodel_Id { get; set; }
        public string Storagemodel_Type { get; set; }
        public string Storagemodel_Usableaera { get; set; }
    }
}

/*
 * Holds a picture's name and path together with its raw bytes in ImageByte.
 */
namespace VelvaTro
{
    public class LandSurfaceModel
    {
        public byte[] ImageByte { get; set; }
        public string PictureName { get; set; }
        public string PicturePath { get; set; }
    }
}

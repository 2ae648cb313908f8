using UnityEngine;
using Newtonsoft.Json.Linq;

namespace PELTARO
{
    public class PELTAROImageInfo
    {
        /// <summary>
        /// Image file path
        /// </summary>
        public string filePath;
        /// <summary>
        /// Image mime type, e.g: "image/png" "image/jpeg"
        /// </summary>
        public string imageType;
        /// <summary>
        /// From which source the image is retrieved.
        /// </summary>
        public PELTAROImagePickerSource source;
        /// <summary>
        /// width and height are the pixel size of the picked image.
        /// </summary>
        public int width;
        public int height;
    }
}

// Stand-in for the flash engine (Torritix.FlashUtility.ComponentInformation): one firmware component
// of the simulated machine.
namespace Torritix.FlashUtility.ComponentInformation
{
    public class ComponentInfoItem
    {
        public int Index { get; set; }
        public string Name { get; set; }
        public string InstalledVersion { get; set; }
        public string NewVersion { get; set; }
    }
}

using Autodesk.AutoCAD.Customization;

namespace SyvaRia
{
    // The customization section under this program's own name, saved without a flag.
    class CustWrap : CustomizationSection
    {
        public CustWrap(string fileName) : base(fileName)
        {
        }

        public void Save()
        {
            Save(true);
        }
    }
}

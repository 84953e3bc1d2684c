// Stand-in for the CAD program's customization library (AcCui), which no registry serves.
// It reads a customization file as a plain XML document, any root element, and lists each
// attached partial file as a <PartialMenu> entry under the root holding that file's full path.
using System.IO;
using System.Linq;
using System.Xml;

namespace Autodesk.AutoCAD.Customization
{
    public class CustomizationSection
    {
        private readonly string fileName;
        private readonly XmlDocument document = new XmlDocument { PreserveWhitespace = true };

        // A missing file or one that is not XML throws.
        public CustomizationSection(string fileName)
        {
            this.fileName = Path.GetFullPath(fileName);
            document.Load(this.fileName);
        }

        public bool IsModified { get; private set; }

        public void AddPartialMenu(CustomizationSection partial)
        {
            XmlElement entry = document.CreateElement("PartialMenu");
            entry.InnerText = partial.fileName;
            document.DocumentElement.AppendChild(entry);
            IsModified = true;
        }

        public void RemovePartialMenu(CustomizationSection partial)
        {
            var entries = document.DocumentElement.ChildNodes.OfType<XmlElement>()
                .Where(e => e.Name == "PartialMenu" && e.InnerText == partial.fileName).ToList();
            entries.ForEach(e => document.DocumentElement.RemoveChild(e));
            IsModified |= entries.Count > 0;
        }

        // The flag is taken as the programs pass it; the document is always written.
        public void Save(bool saveAll)
        {
            File.WriteAllText(fileName, document.OuterXml);
            IsModified = false;
        }
    }
}

/*
 * Simple records pairing an element name with its documentation text, with a parameter variant
 * that adds type, attribute and direction; each offers QuickImport to copy one into a new
 * instance.
 */
namespace RalveTra
{
    public class Documented
    {
        public string ElementName;
        public string ElementDocumentation;
        public static Documented QuickImport(Documented source)
        {
            return new Documented()
            {
                ElementDocumentation = source.ElementDocumentation,
                ElementName = source.ElementName
            };
        }
    }
    public class DocumentedParameter
    {
        public string ElementName;
        public string ElementType;
        public string ElementDocumentation;
        public string ElementAttribute = "";
        public string ElementDirection = "in";
        /// <summary>
        /// Copies name, documentation, type and attribute only, so the copy's ElementDirection
        /// keeps its default "in" whatever the source holds.
        /// </summary>
        public static DocumentedParameter QuickImport(DocumentedParameter source)
        {
            return new DocumentedParameter()
            {
                ElementDocumentation = source.ElementDocumentation,
                ElementName = source.ElementName,
                ElementType = source.ElementType,
                ElementAttribute = source.ElementAttribute
            };
        }
    }

}

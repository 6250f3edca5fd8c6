// Stand-in for the iTextSharp 5 namespaces that the project only imports: each holds one type so that the import resolves.
namespace iTextSharp.text.pdf { internal static class Namespace { } }
namespace iTextSharp.text.xml.xmp { internal static class Namespace { } }
namespace iTextSharp.text.xml.simpleparser { internal static class Namespace { } }

// Stand-in for the VGCA.* namespaces that the project only imports: each holds one type so that the import resolves.
namespace VGCA.CMSSign { internal static class Namespace { } }
namespace VGCA.CMSVerify { internal static class Namespace { } }
namespace VGCA.PDFSign { internal static class Namespace { } }
namespace VGCA.PDFVerify { internal static class Namespace { } }
namespace VGCA.XMLSign { internal static class Namespace { } }
namespace VGCA.XMLVerify { internal static class Namespace { } }
namespace VGCA.LibXades { internal static class Namespace { } }
namespace VGCA.Pdf.PDFSigner { internal static class Namespace { } }
namespace VGCA.Crypto { internal static class Namespace { } }

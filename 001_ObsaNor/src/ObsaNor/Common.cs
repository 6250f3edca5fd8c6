// A namespace that CertificateSignForm imports and that holds no type of its own.
namespace ObsaNor.Common
{
}

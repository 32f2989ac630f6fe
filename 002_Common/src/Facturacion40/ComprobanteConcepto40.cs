/*
 * Declares the ComprobanteConcepto40 class, which has no members or behavior.
 */
namespace Common.Facturacion40
{
    public class ComprobanteConcepto40
    {
    }
}

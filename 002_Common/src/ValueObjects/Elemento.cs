/*
 * Four members numbered 0 to 3: Pedido, Flete, Envio, Ticket.
 */
namespace Common.ValueObjects
{
    public enum Elemento
    {
        Pedido,
        Flete,
        Envio,
        Ticket
    }
}

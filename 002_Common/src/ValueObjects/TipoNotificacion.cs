/*
 * Notification type enum with no members declared.
 */
namespace Common.ValueObjects
{
    public enum TipoNotificacion
    {
    }
}

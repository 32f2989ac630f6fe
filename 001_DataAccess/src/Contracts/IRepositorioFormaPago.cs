/*
 * Declares the FormaPago repository contract, adding no members to the generic repository.
 */
using Common.Entities;

namespace DataAccess.Contracts
{
    public interface IRepositorioFormaPago : IRepositorioGenerico<FormaPago>
    {
    }
}

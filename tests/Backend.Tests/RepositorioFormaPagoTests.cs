using Common.ValueObjects;
using DataAccess.Repositories;
using System.Linq;
using Xunit;

namespace Backend.Tests
{
    /// <summary>
    /// entityList reads formapago only from Matriz; the Default row is never returned.
    /// </summary>
    public class RepositorioFormaPagoTests : Bd
    {
        [Fact]
        public void entityListLeeLasFormasDePagoDeMatriz()
        {
            ejecutar(TipoConexion.Matriz, "insert into formapago values (1,'EFECTIVO',0,0,0),(2,'TARJETA',100.5,2.5,1)");
            ejecutar(TipoConexion.Default, "insert into formapago values (3,'OTRA',0,0,0)");

            var formas = new RepositorioFormaPago().entityList().ToList();

            Assert.Equal(new[] { "EFECTIVO", "TARJETA" }, formas.Select(x => x.descripcion));
            Assert.False(formas[0].requiereReferencia);
            // requiereReferencia is read from the 0/1 column.
            Assert.True(formas[1].requiereReferencia);
            Assert.Equal(100.5, formas[1].cantidadMinima);
            Assert.Equal(2.5, formas[1].comision);
        }
    }
}

using System;
using System.Runtime.InteropServices;
using Midas;
using Xunit;

namespace KNmNcrcoBD.Tests
{
    /// <summary>
    /// Each test joins the library as a desktop client does: a new KNmNcrco, Set_Appserver, the
    /// login, then the member under test, against the stand-in server.
    /// </summary>
    public class KNmNcrcoTests : IClassFixture<ServidorFixture>
    {
        private readonly ServidorFixture servidor;

        public KNmNcrcoTests(ServidorFixture servidor)
        {
            this.servidor = servidor;
        }

        private static KNmNcrco Canal()
        {
            KNmNcrco cliente = new KNmNcrco();
            cliente.Set_Appserver("localhost", ServidorFixture.Puerto);
            return cliente;
        }

        private static KNmNcrco Conectar()
        {
            KNmNcrco cliente = Canal();
            object salida;
            string error;
            // Conectar asserts a successful login so that a later failure points at the member
            // under test, not at the login.
            Assert.Equal(0, cliente.ProgramLogin(new object[] { "ana", "clave" }, out salida, out error));
            return cliente;
        }

        [Fact]
        public void ProgramLogin_DevuelveUsuarioYSesion_YSinUsuarioFalla()
        {
            IKNmNcrco cliente = Canal();
            object salida;
            string error;
            Assert.Equal(0, cliente.ProgramLogin(new object[] { "ana", "clave" }, out salida, out error));
            object[] datos = (object[])salida;
            Assert.Equal("ana", datos[0]);
            // The second item is the server's session id, so a non-empty value shows that a real
            // session was opened.
            Assert.False(string.IsNullOrEmpty((string)datos[1]));
            Assert.Equal("", error);

            Assert.Equal(1, Canal().ProgramLogin(new object[] { "", "clave" }, out salida, out error));
            Assert.Equal("user required", error);
        }

        [Fact]
        public void Generic_DevuelveLosItemsYSuCantidad_YDBNullViajaComoCadenaVacia()
        {
            IKNmNcrco cliente = Conectar();
            object salida;
            Assert.Equal(2, cliente.Generic(new object[] { "a", 7 }, out salida));
            Assert.Equal(new object[] { "a", 7 }, (object[])salida);
            // A DBNull input is expected to reach the server as a one-item array holding an empty
            // string, so the count is 1 and the echo is {""}.
            Assert.Equal(1, cliente.Generic(DBNull.Value, out salida));
            Assert.Equal(new object[] { "" }, (object[])salida);
        }

        [Fact]
        public void BuscarFechaServidor_DevuelveLaFechaDelServidor()
        {
            IKNmNcrco cliente = Conectar();
            Assert.InRange(cliente.BuscarFechaServidor(), DateTime.Now.AddMinutes(-1), DateTime.Now.AddMinutes(1));
        }

        [Fact]
        public void EjecutarSQL_DevuelveLaEmpresaAsignadaPrimero_YSentenciaVaciaFalla()
        {
            IKNmNcrco cliente = Conectar();
            object salida;
            string error;
            cliente.AsignaEmpresa(new object[] { "07" });
            Assert.Equal(0, cliente.EjecutarSQL(new object[] { "SELECT 1" }, out salida, out error));
            Assert.Equal(new object[] { "07", "SELECT 1" }, (object[])salida);
            Assert.Equal("", error);

            Assert.Equal(1, cliente.EjecutarSQL(new object[] { "" }, out salida, out error));
            Assert.Equal("empty statement", error);
        }

        [Fact]
        public void ProgramasRMTYCobis_ReenvianAlServidor()
        {
            IKNmNcrco cliente = Conectar();
            object salida;
            string error;
            cliente.BuscarPathProgramaArreglo(new object[] { "nomina", "personal" }, "-x", "A", "ana", out salida);
            Assert.Equal(new object[] { "nomina -x", "personal -x" }, (object[])salida);
            Assert.Equal(3, cliente.GenerarRMT(new object[] { 1, 2, 3 }));
            Assert.Equal(0, cliente.IntCobisDll(new object[] { "consulta" }, out salida, out error));
            Assert.Equal(new object[] { null, "consulta" }, (object[])salida);
            cliente.ActualizarSalidas("nomina");
        }

        [Fact]
        public void Proveedores_GuardanYDevuelvenLosDatos()
        {
            IAppServer midas = Conectar();
            int errores, registros;
            object propietario = "p", parametros;
            Assert.Equal(DBNull.Value, midas.AS_ApplyUpdates("empleados", "cambios", 0, out errores, ref propietario));
            Assert.Equal(0, errores);
            // DBNull, a scalar and an array are all passed as Params, and the test expects each to
            // come back as an empty string.
            foreach (object entrada in new object[] { DBNull.Value, 5, new object[] { "a", 1 } })
            {
                parametros = entrada;
                Assert.Equal("cambios", midas.AS_GetRecords("empleados", -1, out registros, 0, "SELECT *", ref parametros, ref propietario));
                Assert.Equal(1, registros);
                Assert.Equal("SELECT *", propietario);
                Assert.Equal("", parametros);
            }
            // Only "empleados" was stored by AS_ApplyUpdates, so the comma-joined list holds that
            // single name.
            Assert.Equal("empleados", midas.AS_GetProviderNames());
            Assert.Equal("cambios", midas.AS_GetParams("empleados", ref propietario));
            Assert.Equal("empleados", propietario);
            Assert.Equal(1, midas.AS_DataRequest("empleados", DBNull.Value));
            Assert.Equal("fila", midas.AS_RowRequest("empleados", "fila", 0, ref propietario));
            parametros = "";
            midas.AS_Execute("empleados", "UPDATE empleados", ref parametros, ref propietario);
            Assert.Equal("UPDATE empleados", parametros);
        }

        [Fact]
        public void FallaDelServidor_LlegaComoCOMException()
        {
            IKNmNcrco cliente = Canal();
            COMException ex = Assert.Throws<COMException>(() => cliente.BuscarFechaServidor());
            // The server throws FaultException("login required") because this client never logged
            // in, and the message is expected to be kept unchanged inside the COMException.
            Assert.Equal("login required", ex.Message);
        }

        [Fact]
        public void CanalCaido_EjecutarSQLReconecta_YGenericAvisaInactividad()
        {
            IKNmNcrco reintenta = Conectar(), sinReintento = Conectar();
            // Killing the server and starting a new process drops the sessions both clients had
            // open. After that, EjecutarSQL is expected to succeed anyway, while Generic is
            // expected to fail with the inactivity message.
            servidor.Detener();
            servidor.Iniciar();
            object salida;
            string error;
            Assert.Equal(0, reintenta.EjecutarSQL(new object[] { "SELECT 1" }, out salida, out error));
            COMException ex = Assert.Throws<COMException>(() => sinReintento.Generic(new object[] { "a" }, out salida));
            Assert.EndsWith("El tiempo de inactividad ha sido superado, por favor ingrese nuevamente", ex.Message);
        }

        [Fact]
        public void SinCanalOCerrado_LaLlamadaFallaComoCOMException()
        {
            COMException ex = Assert.Throws<COMException>(() => new KNmNcrco().BuscarFechaServidor());
            // No Set_Appserver was called, so the message is expected to begin with the type name
            // of the NullReferenceException behind it.
            Assert.StartsWith("System.NullReferenceException", ex.Message);

            KNmNcrco cerrado = Conectar();
            cerrado.Dispose();
            object salida;
            Assert.Throws<COMException>(() => cerrado.Generic(new object[] { "a" }, out salida));
        }
    }
}

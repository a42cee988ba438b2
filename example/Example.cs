/*
 * Logs in to the application server at the host and port given as arguments, falling back to
 * localhost and 8523, and prints the login result. Only a result of 0 goes on: it picks company
 * "01", asks for the server date and runs a query. It then stores provider data and reads it back,
 * printing each result before it disposes the client.
 */
using System;
using KNmNcrcoBD;

namespace Example
{
    /// <summary>
    /// Plays the desktop client: logs in through KNmNcrco and makes a few calls, printing each result.
    /// Arguments: [host] [port] [user] [password].
    /// </summary>
    class Program
    {
        static void Main(string[] args)
        {
            KNmNcrco cliente = new KNmNcrco();
            // The tests expect any call made on a KNmNcrco before Set_Appserver to fail with a
            // COMException.
            cliente.Set_Appserver(Argumento(args, 0, "localhost"), Argumento(args, 1, "8523"));
            object salida;
            string error;
            int resultado = cliente.ProgramLogin(new object[] { Argumento(args, 2, "usuario"), Argumento(args, 3, "clave") }, out salida, out error);
            Console.WriteLine("ProgramLogin: " + resultado + " " + Texto(salida) + " \"" + error + "\"");
            if (resultado == 0)
            {
                cliente.AsignaEmpresa(new object[] { "01" });
                Console.WriteLine("BuscarFechaServidor: " + cliente.BuscarFechaServidor());
                resultado = cliente.EjecutarSQL(new object[] { "SELECT nombre FROM empleados" }, out salida, out error);
                Console.WriteLine("EjecutarSQL: " + resultado + " " + Texto(salida) + " \"" + error + "\"");
                int errores, registros;
                // The same propietario travels by ref through both provider calls, so the second
                // call sees what the first left in it. parametros starts as DBNull, the value the
                // tests pass for "no parameters".
                object propietario = "", parametros = DBNull.Value;
                object cambios = cliente.AS_ApplyUpdates("empleados", "cambios", 0, out errores, ref propietario);
                // A null returned by the server is expected to arrive here as DBNull, which is why
                // that case is printed by name.
                Console.WriteLine("AS_ApplyUpdates: " + (cambios is DBNull ? "DBNull" : cambios) + ", ErrorCount " + errores);
                object datos = cliente.AS_GetRecords("empleados", -1, out registros, 0, "SELECT * FROM empleados", ref parametros, ref propietario);
                Console.WriteLine("AS_GetRecords: " + datos + ", RecsOut " + registros + ", OwnerData " + propietario);
            }
            cliente.Dispose();
        }

        /// <summary>
        /// Gives the argument at indice when there is one, else omision; with args {"srv"}, indice
        /// 1 gives "8523".
        /// </summary>
        static string Argumento(string[] args, int indice, string omision)
        {
            return args.Length > indice ? args[indice] : omision;
        }

        /// <summary>
        /// Flattens only one level: {"a", 1} prints as "[a, 1]", a nested array prints its type
        /// name, and null gives "" through Convert.ToString.
        /// </summary>
        static string Texto(object valor)
        {
            object[] arreglo = valor as object[];
            return arreglo == null ? Convert.ToString(valor) : "[" + string.Join(", ", arreglo) + "]";
        }
    }
}

// Stand-in for the application server: a plain host of the contract IKNmNcrcoWCF that keeps the
// login, the company and the providers of each session and answers from the call's input. It
// lets KNmNcrco run end to end; it is not the real server.
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using System.Threading;
using KNmNcrcoBD.ServiceReference;

namespace AppServer
{
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.PerSession, IncludeExceptionDetailInFaults = true)]
    public class ServidorSimulado : IKNmNcrcoWCF
    {
        private string usuario;
        private object empresa;
        private Dictionary<string, object> proveedores = new Dictionary<string, object>();

        public static void Main(string[] args)
        {
            string direccion = "net.tcp://localhost:" + (args.Length > 0 ? args[0] : "8523") + "/IKNmNcrcoWCF";
            ServiceHost host = new ServiceHost(typeof(ServidorSimulado));
            host.AddServiceEndpoint(typeof(IKNmNcrcoWCF), new NetTcpBinding(SecurityMode.None), direccion);
            host.Open();
            Console.WriteLine("listening on " + direccion);
            Thread.Sleep(Timeout.Infinite);
        }

        /// <summary>
        /// Prints the operation with its input and refuses it when the session has not logged in.
        /// </summary>
        private void Registrar(string operacion, params object[] entrada)
        {
            Console.WriteLine(operacion + " " + Texto(entrada));
            if (usuario == null)
            {
                throw new FaultException("login required");
            }
        }

        private static string Texto(object valor)
        {
            object[] arreglo = valor as object[];
            return arreglo == null ? Convert.ToString(valor) : "[" + string.Join(", ", arreglo.Select(Texto)) + "]";
        }

        public int ProgramLogin(object[] pDataIN, out object[] pDataOUT, out string pStError)
        {
            Console.WriteLine("ProgramLogin " + Texto(pDataIN));
            string nombre = pDataIN != null && pDataIN.Length > 0 ? Convert.ToString(pDataIN[0]) : "";
            if (nombre == "")
            {
                pDataOUT = new object[0];
                pStError = "user required";
                return 1;
            }
            usuario = nombre;
            pDataOUT = new object[] { usuario, OperationContext.Current.SessionId };
            pStError = "";
            return 0;
        }

        public int Generic(object[] pDataIN, out object[] pDataOUT)
        {
            Registrar("Generic", pDataIN);
            pDataOUT = pDataIN;
            return pDataIN.Length;
        }

        public DateTime BuscarFechaServidor()
        {
            Registrar("BuscarFechaServidor");
            return DateTime.Now;
        }

        public void ActualizarSalidas(string pStCodProg)
        {
            Registrar("ActualizarSalidas", pStCodProg);
        }

        public void AsignaEmpresa(object[] pDataIN)
        {
            Registrar("AsignaEmpresa", pDataIN);
            empresa = pDataIN[0];
        }

        public void BuscarPathProgramaArreglo(object[] pArrPrograma, string pStParams, string pStTipUsua, string pStCodUsua, out object[] pDataOUT)
        {
            Registrar("BuscarPathProgramaArreglo", pArrPrograma, pStParams, pStTipUsua, pStCodUsua);
            pDataOUT = pArrPrograma.Select(programa => (object)(programa + " " + pStParams)).ToArray();
        }

        public int GenerarRMT(object[] pDataIN)
        {
            Registrar("GenerarRMT", pDataIN);
            return pDataIN.Length;
        }

        public int EjecutarSQL(object[] pDataIN, out object[] pDataOUT, out string pStError)
        {
            Registrar("EjecutarSQL", pDataIN);
            return Ejecutar(pDataIN, out pDataOUT, out pStError);
        }

        public int IntCobisDll(object[] pDataIn, out object[] pDataOut, out string pStError)
        {
            Registrar("IntCobisDll", pDataIn);
            return Ejecutar(pDataIn, out pDataOut, out pStError);
        }

        /// <summary>
        /// Answers a statement with the session's company followed by the input's items.
        /// </summary>
        private int Ejecutar(object[] pDataIN, out object[] pDataOUT, out string pStError)
        {
            if (Convert.ToString(pDataIN[0]) == "")
            {
                pDataOUT = new object[0];
                pStError = "empty statement";
                return 1;
            }
            pDataOUT = new object[] { empresa }.Concat(pDataIN).ToArray();
            pStError = "";
            return 0;
        }

        public object AS_ApplyUpdates(string ProviderName, object Delta, int MaxErrors, out int ErrorCount, ref object OwnerData)
        {
            Registrar("AS_ApplyUpdates", ProviderName, Delta, MaxErrors, OwnerData);
            proveedores[ProviderName] = Delta;
            ErrorCount = 0;
            return null;
        }

        public object AS_GetRecords(string ProviderName, int Count, out int RecsOut, int Options, string CommandText, ref object[] Params, ref object OwnerData)
        {
            Registrar("AS_GetRecords", ProviderName, Count, Options, CommandText, Params, OwnerData);
            object valor;
            RecsOut = proveedores.TryGetValue(ProviderName, out valor) ? 1 : 0;
            OwnerData = CommandText;
            return valor;
        }

        public object AS_DataRequest(string ProviderName, object[] Data)
        {
            Registrar("AS_DataRequest", ProviderName, Data);
            return Data.Length;
        }

        public object AS_GetProviderNames()
        {
            Registrar("AS_GetProviderNames");
            return string.Join(",", proveedores.Keys);
        }

        public object AS_GetParams(string ProviderName, ref object OwnerData)
        {
            Registrar("AS_GetParams", ProviderName, OwnerData);
            object valor;
            proveedores.TryGetValue(ProviderName, out valor);
            OwnerData = ProviderName;
            return valor;
        }

        public object AS_RowRequest(string ProviderName, object Row, int RequestType, ref object OwnerData)
        {
            Registrar("AS_RowRequest", ProviderName, Row, RequestType, OwnerData);
            return Row;
        }

        public void AS_Execute(string ProviderName, string CommandText, ref object Params, ref object OwnerData)
        {
            Registrar("AS_Execute", ProviderName, CommandText, Params, OwnerData);
            Params = CommandText;
        }
    }
}

/*
 * Exposes a sessionful WCF service to COM callers as an IAppServer plus the IKNmNcrco operations,
 * sending every call through one shared channel. Set_Appserver must run first to build that
 * channel; ProgramLogin then logs in and keeps its input for later reconnection. Each method turns
 * COM variants into the object arrays the contract expects and wraps WCF errors in COMException.
 * On a communication failure, and in some methods a timeout, the method rebuilds the channel, logs
 * in again through InicializaServer and repeats the operation once; the others report an
 * inactivity message instead. Dispose closes or aborts the channel.
 */
using System;
using System.Runtime.InteropServices;
using System.ServiceModel;
using Midas;
using KactusDiscovery;

namespace KNmNcrcoBD
{
    [ComVisible(true)]
    [ClassInterfaceAttribute(ClassInterfaceType.AutoDual)]
    [Guid("F2B5B46E-9D43-46AE-AD20-2ED260E0CB29")]
    [ProgId("KNmNcrcoBD.KNmNcrco")]

    
    public class KNmNcrco: IKNmNcrco, IAppServer, IDisposable
    {

        /// <summary>
        /// The proxy that every forwarding method calls. Set_Appserver replaces it, so after a
        /// reconnect all later calls use the new channel and its new session.
        /// </summary>
        private ServiceReference.IKNmNcrcoWCF com;
        /// <summary>
        /// Login input kept from the latest ProgramLogin call. InicializaServer replays it to log
        /// in again on a fresh channel, so a reconnect depends on a login having happened first.
        /// </summary>
        private object g_data_in;
        /// <summary>
        /// Receives the output of a reconnect login. Only the error text beside it is read, to
        /// build the exception when that login returns 1.
        /// </summary>
        private object g_data_out;
        private string g_Txterror;
        /// <summary>
        /// Set_Appserver stores the server's host and port, so InicializaServer can rebuild the
        /// channel with the same values.
        /// </summary>
        private string g_servidor;
        private string g_puerto;
        /// <summary>
        /// Text used for communication failures and timeouts in the methods that do not retry. It
        /// is appended to the exception's type name.
        /// </summary>
        private string Message = "El tiempo de inactividad ha sido superado, por favor ingrese nuevamente";

        public KNmNcrco()
        {
        }



        /// <summary>
        /// Rebuilds the channel from the stored host and port and logs in again with the stored
        /// input, because the contract requires a session and a new channel starts without one. A
        /// login result of 1 raises its error text as a COMException. ProgramLogin also returns 1
        /// on a communication failure or timeout. Either way, the caller's second call is not made.
        /// </summary>
        private void InicializaServer() 
        {
            Set_Appserver(g_servidor, g_puerto);
            if (ProgramLogin(g_data_in, out g_data_out, out g_Txterror) == 1)
            {
                throw new COMException(g_Txterror);
            }
        }

        #region IAppServer Members

        /// <summary>
        /// Applies a delta through the service. A communication failure or timeout triggers one
        /// reconnect and one repeated call. An exception from that repeated call leaves the method
        /// as thrown, because sibling catch clauses do not catch it.
        /// </summary>
        public object AS_ApplyUpdates(string ProviderName, object Delta, int MaxErrors, out int ErrorCount, ref object OwnerData)
        {
            object obj;

            try
            {

                obj = com.AS_ApplyUpdates(ProviderName, Delta, MaxErrors, out ErrorCount, ref OwnerData);
                if (obj == null)
                {
                    // A null result becomes DBNull.Value, which COM interop passes as a null
                    // variant rather than an empty one.
                    return DBNull.Value;
                }
                return obj;
            }
            catch (FaultException ex )
            {
                // FaultException derives from CommunicationException, so this clause has to stay
                // first. A fault raised by the service is then reported with its own message and
                // never causes a reconnect.
                throw new COMException(ex.Message);
            }
            catch (CommunicationException)
            {
                this.InicializaServer();
                obj = com.AS_ApplyUpdates(ProviderName, Delta, MaxErrors, out ErrorCount, ref OwnerData);
                if (obj == null)
                {
                    return DBNull.Value;
                }
                return obj;
            }
            catch (TimeoutException )
            {
                this.InicializaServer();
                obj = com.AS_ApplyUpdates(ProviderName, Delta, MaxErrors, out ErrorCount, ref OwnerData);
                if (obj == null)
                {
                    return DBNull.Value;
                }
                return obj;
            }
            catch (Exception ex)
            {
                // Any other error joins its type's full name directly to its message, with no
                // separator, for example "System.InvalidCastException" followed at once by the
                // text.
                throw new COMException(ex.GetType().FullName + ex.Message);
            }

        }


        /// <summary>
        /// Fetches records after normalizing the COM arguments. A null CommandText becomes an empty
        /// string, and Params always reaches the service as an object array.
        /// </summary>
        public object AS_GetRecords(string ProviderName, int Count, out int RecsOut, int Options, string CommandText, ref object Params, ref object OwnerData)
        {
            if (CommandText == null)
            {
                CommandText = "";
            }
            if (Params is DBNull)
            {
                // The empty string is wrapped by the next step, so DBNull Params reaches the
                // service as a one-element array holding "".
                Params = "";
            }

            object RetVal;
            object[] varArray;  

            if (Params is object[] && !(Params is DBNull))
            {
                varArray = (object[])Params;  
            }
            else
            {
                // A scalar parameter is wrapped: Params = 5 gives varArray = [5]. An object[] is
                // passed on as the same array.
                varArray = new object[1];
                varArray[0] = Params;
            }

            try
            {
                RetVal = com.AS_GetRecords(ProviderName, Count, out RecsOut, Options, CommandText, ref varArray, ref OwnerData);
                // Params is reset to an empty string after the call, so the caller gets "" back
                // rather than whatever the service returned through varArray.
                Params = "";
                return RetVal;
            }
            catch (FaultException ex )
            {
                throw new COMException(ex.Message);
            }
            catch (  CommunicationException )
            {
                // The repeated call sends the same normalized varArray and CommandText as the
                // first attempt.
                this.InicializaServer();
                RetVal = com.AS_GetRecords(ProviderName, Count, out RecsOut, Options, CommandText, ref varArray, ref OwnerData);
                Params = "";
                return RetVal;
            }
            catch (  TimeoutException )
            {
                this.InicializaServer();
                RetVal = com.AS_GetRecords(ProviderName, Count, out RecsOut, Options, CommandText, ref varArray, ref OwnerData);
                Params = "";
                return RetVal;
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + ex.Message);
            }

        }

        /// <summary>
        /// Sends a data request. DBNull Data becomes a one-element array holding "", and any other
        /// value is cast to object[]. The cast runs before the try, so a non-array value leaves as
        /// InvalidCastException rather than COMException.
        /// </summary>
        public object AS_DataRequest(string ProviderName, object Data)
        {
            object[] varArray;  

            if (! (Data is DBNull))
            {
                varArray = (object[])Data;  
            }
            else
            {
                varArray = new object[1];
                varArray[0] = "";
            }

            try
            {
                return com.AS_DataRequest(ProviderName, varArray);
            }
            catch (FaultException  ex )
            {
                throw new COMException(ex.Message);
            }
            catch (CommunicationException )
            {
                // Only a communication failure reconnects and retries here. A timeout is reported
                // with the inactivity message, and the channel is left as it is.
                this.InicializaServer();
                return com.AS_DataRequest(ProviderName, varArray);
            }
            catch (TimeoutException ex )
            {
                throw new COMException(ex.GetType().FullName + this.Message);
            }
            catch (Exception ex )
            {
                throw new COMException(ex.GetType().FullName + ex.Message);
            }
        }

        /// <summary>
        /// Lists provider names. Like AS_DataRequest, it reconnects and retries on a communication
        /// failure and reports the inactivity message on a timeout.
        /// </summary>
        public object AS_GetProviderNames()
        {
            try
            {
                return com.AS_GetProviderNames();
            }
            catch (FaultException  ex)
            {
                throw new COMException(ex.Message);
            }
            catch (  CommunicationException )
            {
                this.InicializaServer();
                return com.AS_GetProviderNames();
            }
            catch ( TimeoutException ex )
            {
                throw new COMException(ex.GetType().FullName + this.Message);
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + ex.Message);
            }
        }

        /// <summary>
        /// Same handling as AS_GetProviderNames. OwnerData is passed by reference, so the service's
        /// changes to it reach the caller.
        /// </summary>
        public object AS_GetParams(string ProviderName, ref object OwnerData)
        {
            try
            {
                return com.AS_GetParams(ProviderName, ref OwnerData);
            }
            catch (FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (CommunicationException )
            {
                this.InicializaServer();
                return com.AS_GetParams(ProviderName, ref OwnerData);
            }
            catch (TimeoutException ex)
            {
                throw new COMException(ex.GetType().FullName + this.Message);
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + ex.Message);
            }
        }

        /// <summary>
        /// Same reconnect-on-communication-failure handling as AS_GetParams. Row and RequestType
        /// are forwarded unchanged.
        /// </summary>
        public object AS_RowRequest(string ProviderName, object Row, int RequestType, ref object OwnerData)
        {
            try
            {
                return com.AS_RowRequest(ProviderName, Row, RequestType, ref OwnerData);
            }
            catch (FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (CommunicationException )
            {
                this.InicializaServer();
                return com.AS_RowRequest(ProviderName, Row, RequestType, ref OwnerData);
            }
            catch (TimeoutException ex)
            {
                throw new COMException(ex.GetType().FullName + this.Message);
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + ex.Message);
            }
        }

        /// <summary>
        /// Executes a command with no retry. A communication failure is reported with its own
        /// message and a timeout with the inactivity message; in both cases the channel stays as it
        /// is.
        /// </summary>
        public void AS_Execute(string ProviderName, string CommandText, ref object Params, ref object OwnerData)
        {
            try
            {                 
                com.AS_Execute(ProviderName, CommandText, ref Params, ref OwnerData);
            }
            catch (FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (CommunicationException  ex )
            {
                throw new COMException(ex.Message);
            }
            catch (TimeoutException ex)
            {
                throw new COMException(ex.GetType().FullName + this.Message);
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + ex.Message);
            }
        }



        #endregion


        #region IKNmNcrco Members 

        /// <summary>
        /// Logs in on the current channel. The input is stored in g_data_in before the cast and the
        /// call, so InicializaServer replays it even if this attempt fails. The service's integer
        /// result is returned unchanged, and InicializaServer treats 1 as failure.
        /// </summary>
        public int ProgramLogin(object p_data_in, out object p_data_out, out string p_txtError)
        {
            try
            {
                g_data_in = p_data_in;
                object[] arrayin =  (object[]) p_data_in;
                object[] arrayout;
                int valor = com.ProgramLogin(arrayin , out arrayout , out  p_txtError);
                p_data_out = arrayout;
                return valor;

            }
            catch (FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (CommunicationException ex)
            {
                // A communication failure or a timeout returns 1 with the message, as a failed
                // login does, so InicializaServer raises it instead of retrying without a session.
                p_data_out = 0;                
                p_txtError = ex.Message ;
                return 1;
            }
            catch (TimeoutException ex)
            {
                p_data_out = 0;
                p_txtError = ex.Message;
                return 1;
            }
            catch (Exception ex)
            {
                // Other failures, including an InvalidCastException when the input is not an
                // object array, carry only the message, without the type name.
                throw new COMException(ex.Message);
            }
        }

        /// <summary>
        /// Runs a generic call. DBNull input becomes [""], and any other value is cast to object[]
        /// outside the try. No reconnect happens: communication failures and timeouts both report
        /// the inactivity message.
        /// </summary>
        public int Generic(object pDataIN, out object pDataOUT)
        {
            object[] arrayin;
            if (pDataIN is DBNull)
            {
                arrayin = new Object[1];
                arrayin[0] = "";
            }
            else
            {
                arrayin = (object[])pDataIN;
            }

            try
            {                 
                object[] arrayout;                
                int valor = com.Generic(arrayin, out arrayout);
                pDataOUT = arrayout;
                return valor;
            }
            catch (FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (CommunicationException ex)
            {
                throw new COMException(ex.GetType().FullName + this.Message);
            }
            catch (TimeoutException ex)
            {
                throw new COMException(ex.GetType().FullName + this.Message);
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + ex.Message);
            }
 
        }


        /// <summary>
        /// Reads the server's date and time. This method and those after it, except EjecutarSQL,
        /// share one error format: the type name, two spaces, then the message. Communication
        /// failures and timeouts use the inactivity message instead of their own.
        /// </summary>
        public DateTime BuscarFechaServidor()
        {
            try
            {
                return com.BuscarFechaServidor();

            }
            catch (FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (CommunicationException ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + this.Message);
            }
            catch (TimeoutException ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + this.Message );
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + ex.Message );
            }
        }


        /// <summary>
        /// Forwards the program code. Nothing is returned, so success shows only as the absence of
        /// a COMException.
        /// </summary>
        public void ActualizarSalidas(string pStCodProg)
        {

            try
            {

                com.ActualizarSalidas(pStCodProg);
            }
            catch (FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (CommunicationException ex)
            {

                throw new COMException(ex.GetType().FullName + "  " + this.Message);
            }
            catch (TimeoutException ex )
            {
                throw new COMException(ex.GetType().FullName + "  " + this.Message);
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + ex.Message);
            }
        }

        /// <summary>
        /// Casts the program array inside the try, so a non-array value surfaces as a COMException
        /// naming InvalidCastException. The service's output array is handed back through pDataOUT.
        /// </summary>
        public void BuscarPathProgramaArreglo(object pArrPrograma, string pStParams, string pStTipUsua, string pStCodUsua, out object pDataOUT)
        {
            try
            {

                object[] sarrPrograma = (object[])pArrPrograma;
                object[] arrayout;                
                com.BuscarPathProgramaArreglo(sarrPrograma, pStParams, pStTipUsua, pStCodUsua, out arrayout);
                pDataOUT = arrayout;

            }
            catch (FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (CommunicationException ex)
            {

                throw new COMException(ex.GetType().FullName + "  " + this.Message);
            }
            catch (TimeoutException ex )
            {
                throw new COMException(ex.GetType().FullName + "  " + this.Message);
            }
            catch (Exception ex )
            {
                throw new COMException(ex.GetType().FullName + "  " + ex.Message);
            }
        }

        /// <summary>
        /// Returns the service's integer result unchanged. The input is cast to object[] inside the
        /// try.
        /// </summary>
        public int GenerarRMT(object pDataIN)
        {
            try
            {
                 
                object[] arrayin = (object[]) pDataIN;
                return com.GenerarRMT(arrayin);
            }
            catch (FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (CommunicationException ex)
            {

                throw new COMException(ex.GetType().FullName + "  " + this.Message);
            }
            catch (TimeoutException ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + this.Message);
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + ex.Message);
            }
        }

        /// <summary>
        /// Forwards the input array to the service; no value comes back.
        /// </summary>
        public void AsignaEmpresa(object pDataIN)
        {
            try
            {
                object[] arrayin = (object[])pDataIN; 
                com.AsignaEmpresa(arrayin);

            }
            catch (FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (CommunicationException ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + this.Message);
            }
            catch (TimeoutException ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + this.Message);
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + ex.Message);
            }
        }

        /// <summary>
        /// Runs SQL through the service and returns its integer result with the output array and
        /// error text. On a communication failure or timeout it reconnects and repeats the call
        /// once, recasting pDataIN inside the catch. An exception from that repeat leaves the
        /// method unwrapped.
        /// </summary>
        public int EjecutarSQL(object pDataIN, out object pDataOUT, out string pStError)
        {
            try
            {

                object[] arrayin = (object[])pDataIN;
                object[] arrayout;
                int valor = com.EjecutarSQL(arrayin, out arrayout, out pStError);
                pDataOUT = arrayout;
                return valor;

            }
            catch (FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (CommunicationException )
            {
                // If the reconnect login returns 1, InicializaServer throws here and the statement
                // is not repeated.
                this.InicializaServer();
                object[] arrayin = (object[])pDataIN;
                object[] arrayout;
                int valor = com.EjecutarSQL(arrayin, out arrayout, out pStError);
                pDataOUT = arrayout;
                return valor;

            }
            catch (TimeoutException )
            {
                this.InicializaServer();
                object[] arrayin = (object[])pDataIN;
                object[] arrayout;
                int valor = com.EjecutarSQL(arrayin, out arrayout, out pStError);
                pDataOUT = arrayout;
                return valor;

            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + ex.Message);
            }
        }

        /// <summary>
        /// Forwards to the service operation of the same name with the shared error format. It does
        /// not reconnect.
        /// </summary>
        public int IntCobisDll(object pDataIn, out object pDataOut, out string pStError)
        {
            
            try
            {

                object[] arrayin = (object[])pDataIn;
                object[] arrayout;
                int valor = com.IntCobisDll(arrayin, out arrayout, out pStError);
                pDataOut = arrayout;
                return valor;

            }
            catch (FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (CommunicationException ex)
            {

                throw new COMException(ex.GetType().FullName + "  " + this.Message);
            }
            catch (TimeoutException ex )
            {
                throw new COMException(ex.GetType().FullName + "  " + this.Message);
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + ex.Message);
            }
        }

        #endregion

        /// <summary>
        /// Must be called before any other member. It stores the arguments for reconnects, aborts
        /// the previous channel and replaces it.
        /// </summary>
        public void Set_Appserver(string pStServidor,string pStPuerto)
        {
            g_servidor = pStServidor;
            g_puerto = pStPuerto;
            // The old channel is aborted rather than closed, which ends it at once even when it is
            // faulted.
            if (com != null)
            {
                ((IClientChannel)com).Abort();
            }
            // Only the Channel of the wrapper is kept, typed as the service contract. It starts
            // without a session until ProgramLogin runs on it.
            com = new ServiceWrapper<ServiceReference.IKNmNcrcoWCF>(pStServidor, pStPuerto).Channel;
        }

        private void OnChannelFaulted(object sender, System.EventArgs e) { }

        /// <summary>
        /// Releases the channel. A faulted channel is aborted because Close throws on it; any other
        /// channel is closed gracefully. Nothing happens when Set_Appserver was never called.
        /// </summary>
        public void Dispose()
        {
            if (com != null)
            {
                if (((System.ServiceModel.IClientChannel)com).State ==
                    System.ServiceModel.CommunicationState.Faulted)
                {
                    ((System.ServiceModel.IClientChannel)com).Abort();
                }
                else
                    ((IClientChannel)com).Close();
            }
        }
    }
}

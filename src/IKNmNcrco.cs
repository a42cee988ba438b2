/*
 * Declares the COM-visible contract, under a fixed GUID, that KNmNcrco implements. Set_Appserver
 * chooses the server and ProgramLogin logs in. The remaining methods take object arguments, which
 * the class casts to object arrays and forwards to WCF operations of the same name.
 */
using System;
using System.Runtime.InteropServices;

namespace KNmNcrcoBD
{
    [ComVisible(true)]
    [Guid("B1860740-74B1-4FBA-AEF4-9BEE740FC448")]
    public interface IKNmNcrco
    {
        void Set_Appserver(string pStServidor, string pStPuerto);
        int ProgramLogin(object p_data_in, out object p_data_out, out string p_txtError);
        int Generic(object pDataIN, out object pDataOUT);
        DateTime BuscarFechaServidor();
        void ActualizarSalidas(string pStCodProg);
        void BuscarPathProgramaArreglo(object pArrPrograma, string pStParams, string pStTipUsua, string pStCodUsua, out object pDataOUT);
        int GenerarRMT(object pDataIN);
        void AsignaEmpresa(object pDataIN);
        int EjecutarSQL(object pDataIN, out object pDataOUT, out string pStError);
        int IntCobisDll(object pDataIn, out object pDataOut, out string pStError);
    }
}

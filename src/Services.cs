using Autodesk.AutoCAD.Interop;

namespace SelvatroCivil3DUtils
{
    public static class Services
    {
        private static AcadApplication acad_instance;

        // the running AutoCAD, made on the first call and kept
        public static AcadApplication GetAcadInstance()
        {
            if (acad_instance == null)
            {
                acad_instance = new AcadApplicationClass();
            }

            return acad_instance;
        }
    }
}

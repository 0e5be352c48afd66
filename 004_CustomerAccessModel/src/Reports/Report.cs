using System.IO;

namespace CustomerAccess.Model.Reports
{
    /// <summary>
    /// Reporte.
    /// </summary>
    public class Report
    {
        #region Inner Types

        /// <summary>
        /// Tipo de Extensiones
        /// </summary>
        public enum ExtensionType
        {
            /// <summary>
            /// File types a report can be delivered as; Name and Content hold the file itself, with
            /// Content kept in memory.
            /// </summary>
            PDF,
            ZIP
        }

        #endregion

        #region Properties
        /// <summary>
        /// Tipo de Extensión.
        /// </summary>
        public ExtensionType Extension { get; set; }

        /// <summary>
        /// Nombre del Archivo.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Contenido.
        /// </summary>
        public MemoryStream Content { get; set; }

        #endregion

    }
}

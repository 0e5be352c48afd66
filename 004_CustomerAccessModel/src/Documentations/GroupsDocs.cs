using System.ComponentModel.DataAnnotations;

namespace CustomerAccess.Model.Documentations
{
    /// <summary>
    /// Grupos de documentación
    /// </summary>
    public class GroupsDocs
    {
        /// <summary>
        /// Id del grupo
        /// </summary>
        [Key]
        public int Id { get; set; }

        /// <summary>
        /// Título
        /// </summary>
        [MaxLength(150)]
        public string Title { get; set; }

        /// <summary>
        /// ¿Fue eliminado lógicamente?
        /// </summary>
        public bool IsDeleted { get; set; }
    }
}

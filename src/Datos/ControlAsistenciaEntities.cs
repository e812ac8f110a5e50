/*
 * Entity Framework context with one DbSet per entity table, opened through the connection string
 * named ControlAsistenciaEntities in the application config.
 */
namespace Sistema_Asistencia.Datos
{
    using System.Data.Entity;
    using System.Data.Entity.Infrastructure;
    
    public partial class ControlAsistenciaEntities : DbContext
    {
        public ControlAsistenciaEntities()
            : base("name=ControlAsistenciaEntities")
        {
        }
    
        protected override void OnModelCreating(DbModelBuilder modelBuilder)
        {
            // Throwing here stops Code First from building a model, so the mapping must come from
            // the designer model named in that connection string.
            throw new UnintentionalCodeFirstException();
        }
    
        public virtual DbSet<Asistencias> Asistencias { get; set; }
        public virtual DbSet<Docentes> Docentes { get; set; }
        public virtual DbSet<Sueldos> Sueldos { get; set; }
        public virtual DbSet<Usuarios> Usuarios { get; set; }
        public virtual DbSet<Grupos> Grupos { get; set; }
    }
}

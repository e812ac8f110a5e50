/*
 * Entity row for one teacher's pay in a given year and month, with base salary, deduction and net
 * payable all required, plus the teacher navigation.
 */
namespace Sistema_Asistencia.Datos
{
    public partial class Sueldos
    {
        public int id_sueldos { get; set; }
        public int id_docente { get; set; }
        public int gestion { get; set; }
        public int mes { get; set; }
        public decimal haber_basico { get; set; }
        public decimal descuento { get; set; }
        public decimal liquido_pagable { get; set; }
    
        public virtual Docentes Docentes { get; set; }
    }
}

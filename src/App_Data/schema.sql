-- Esquema de la base de datos ControlAsistencia (PostgreSQL)
CREATE TABLE docentes (id_docente serial PRIMARY KEY, nombre text, apellido text, ci text, email text, usuario text, password text, token text);
CREATE TABLE usuarios (id serial PRIMARY KEY, nombre text, usuario text, password text, email text, rol text);
CREATE TABLE grupos (id_grupo serial PRIMARY KEY, nombre text, estudiantes_matriculados integer, turno text, gestion integer, mes integer,
    id_docente integer REFERENCES docentes (id_docente));
CREATE TABLE asistencias (id_asistencia serial PRIMARY KEY, fecha date, hora time, minutos_retraso integer, justificacion boolean NOT NULL, observacion text,
    id_docente integer REFERENCES docentes (id_docente), id_grupo integer REFERENCES grupos (id_grupo));
CREATE TABLE sueldos (id_sueldos serial PRIMARY KEY, id_docente integer NOT NULL REFERENCES docentes (id_docente), gestion integer NOT NULL, mes integer NOT NULL,
    haber_basico numeric NOT NULL, descuento numeric NOT NULL, liquido_pagable numeric NOT NULL);

-- Un usuario del personal por rol: R (responsable) y A (administrador)
INSERT INTO usuarios (nombre, usuario, password, email, rol) VALUES
    ('Responsable', 'responsable', 'responsable123', 'responsable@localhost', 'R'),
    ('Administrador', 'admin', 'admin123', 'admin@localhost', 'A');

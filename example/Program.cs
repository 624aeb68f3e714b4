using System;
using Npgsql;
using Solribex.Testing.Docker;

// Starts a PostgreSQL container, waits until it takes connections, asks it one question and stops it.
var postgres = new PostgreSqlContainer();
using (postgres.Start())
{
    postgres.WaitStartup();

    using var cnx = new NpgsqlConnection(PostgreSqlContainer.ConnectionString);
    cnx.Open();
    using var cmd = new NpgsqlCommand("SELECT version()", cnx);
    Console.WriteLine(cmd.ExecuteScalar());
}

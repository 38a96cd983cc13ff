/*
 * Creates and drops the cart tables on PostgreSQL through CartTables, making the same calls as the
 * MySQL cart migration.
 */
using Microsoft.EntityFrameworkCore.Migrations;
using Npgsql.EntityFrameworkCore.PostgreSQL.Metadata;
using BrariZo.CartModule.Data.Repositories;

#nullable disable

namespace BrariZo.CartModule.Data.PostgreSql.Migrations;

public partial class Initial : Migration
{
    /// <inheritdoc />
    protected override void Up(MigrationBuilder migrationBuilder)
    {
        CartTables.Up(migrationBuilder);
    }

    /// <inheritdoc />
    protected override void Down(MigrationBuilder migrationBuilder)
    {
        CartTables.Down(migrationBuilder);
    }
}

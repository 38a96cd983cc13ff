using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace BrariZo.Platform.Data.MySql.Migrations.Security
{
    [DbContext(typeof(BrariZo.Platform.Security.Repositories.SecurityDbContext))]
    [Migration("20221128141556_Initial")]
    public partial class Initial : Migration
    {
    }
}

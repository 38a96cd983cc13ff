using Microsoft.EntityFrameworkCore.Migrations;
using Microsoft.EntityFrameworkCore.Infrastructure;
using BrariZo.OrdersModule.Data.Repositories;

namespace BrariZo.OrdersModule.Data.PostgreSql.Migrations
{
    [DbContext(typeof(OrderDbContext))]
    [Migration("20230221142522_Initial")]
    public partial class Initial : Migration
    {
    }
}

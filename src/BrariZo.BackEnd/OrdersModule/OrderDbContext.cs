using Microsoft.EntityFrameworkCore;

namespace BrariZo.OrdersModule.Data.Repositories;

// The Orders database. Its tables come from the migrations alone: nothing in this project reads orders.
public class OrderDbContext(DbContextOptions options) : DbContext(options)
{
}

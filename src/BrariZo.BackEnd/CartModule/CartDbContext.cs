using Microsoft.EntityFrameworkCore;

namespace BrariZo.CartModule.Data.Repositories;

// The cart database. Its tables come from the migrations alone: nothing in this project reads carts.
public class CartDbContext(DbContextOptions options) : DbContext(options)
{
}

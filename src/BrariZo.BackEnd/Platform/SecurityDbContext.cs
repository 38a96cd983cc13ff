using Microsoft.EntityFrameworkCore;

namespace BrariZo.Platform.Security.Repositories;

// The platform's security database. Its tables come from the migrations alone: nothing in this project reads users.
public class SecurityDbContext(DbContextOptions options) : DbContext(options)
{
}

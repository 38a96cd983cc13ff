/*
 * Builds the ASP.NET Core Identity schema in one provider-neutral pass: the user and role tables,
 * the claim, login, user-role and token tables that hang off them, and their indexes. The caller
 * passes in the provider-specific pieces: key length, index filter and identity annotation. Up
 * creates the two principal tables first, because every other table has a foreign key to
 * AspNetRoles or AspNetUsers. It adds the indexes only after all tables exist. Down drops the
 * dependent tables before the principal ones, so no foreign key still points at a table being
 * dropped. Both methods only queue operations on the MigrationBuilder, and nothing runs until the
 * calling migration is applied.
 */
using System;
using Microsoft.EntityFrameworkCore.Migrations;

namespace BrariZo.Platform.Security.Repositories;

// The tables of ASP.NET Core Identity's EF Core store, as its IdentityDbContext model gives them. The
// MySQL Initial and the SQL Server InitialSecurity call these.
public static class SecurityTables
{
    // keyMaxLength: the length the provider gives string keys (450 on SQL Server, 255 on MySQL).
    // notNullFilter: the filter of a unique index on the nullable column, null where the provider has none.
    // identityAnnotation, identityValue: the annotation that makes an int key an identity column.
    public static void Up(MigrationBuilder migrationBuilder, int keyMaxLength, Func<string, string> notNullFilter, string identityAnnotation, object identityValue)
    {
        // Roles come first because the role-claim and user-role tables reference AspNetRoles.
        // ConcurrencyStamp is given no max length, unlike Name and NormalizedName, which are
        // capped at 256.
        migrationBuilder.CreateTable(
            name: "AspNetRoles",
            columns: table => new
            {
                Id = table.Column<string>(maxLength: keyMaxLength, nullable: false),
                Name = table.Column<string>(maxLength: 256, nullable: true),
                NormalizedName = table.Column<string>(maxLength: 256, nullable: true),
                ConcurrencyStamp = table.Column<string>(nullable: true),
            },
            constraints: table =>
            {
                table.PrimaryKey("PK_AspNetRoles", x => x.Id);
            });

        // The bool columns and AccessFailedCount are non-null, so every inserted user row must
        // carry values for them. LockoutEnd alone among the non-string columns may be null.
        migrationBuilder.CreateTable(
            name: "AspNetUsers",
            columns: table => new
            {
                Id = table.Column<string>(maxLength: keyMaxLength, nullable: false),
                UserName = table.Column<string>(maxLength: 256, nullable: true),
                NormalizedUserName = table.Column<string>(maxLength: 256, nullable: true),
                Email = table.Column<string>(maxLength: 256, nullable: true),
                NormalizedEmail = table.Column<string>(maxLength: 256, nullable: true),
                EmailConfirmed = table.Column<bool>(nullable: false),
                PasswordHash = table.Column<string>(nullable: true),
                SecurityStamp = table.Column<string>(nullable: true),
                ConcurrencyStamp = table.Column<string>(nullable: true),
                PhoneNumber = table.Column<string>(nullable: true),
                PhoneNumberConfirmed = table.Column<bool>(nullable: false),
                TwoFactorEnabled = table.Column<bool>(nullable: false),
                LockoutEnd = table.Column<DateTimeOffset>(nullable: true),
                LockoutEnabled = table.Column<bool>(nullable: false),
                AccessFailedCount = table.Column<int>(nullable: false),
            },
            constraints: table =>
            {
                table.PrimaryKey("PK_AspNetUsers", x => x.Id);
            });

        // Id takes the caller's identity annotation, so the database generates it and inserts
        // leave it out. RoleId takes the same keyMaxLength as AspNetRoles.Id, the column it
        // references.
        migrationBuilder.CreateTable(
            name: "AspNetRoleClaims",
            columns: table => new
            {
                Id = table.Column<int>(nullable: false)
                    .Annotation(identityAnnotation, identityValue),
                RoleId = table.Column<string>(maxLength: keyMaxLength, nullable: false),
                ClaimType = table.Column<string>(nullable: true),
                ClaimValue = table.Column<string>(nullable: true),
            },
            constraints: table =>
            {
                table.PrimaryKey("PK_AspNetRoleClaims", x => x.Id);
                // Cascade means deleting a role also deletes all its claim rows, with no separate
                // delete needed.
                table.ForeignKey(
                    name: "FK_AspNetRoleClaims_AspNetRoles_RoleId",
                    column: x => x.RoleId,
                    principalTable: "AspNetRoles",
                    principalColumn: "Id",
                    onDelete: ReferentialAction.Cascade);
            });

        migrationBuilder.CreateTable(
            name: "AspNetUserClaims",
            columns: table => new
            {
                Id = table.Column<int>(nullable: false)
                    .Annotation(identityAnnotation, identityValue),
                UserId = table.Column<string>(maxLength: keyMaxLength, nullable: false),
                ClaimType = table.Column<string>(nullable: true),
                ClaimValue = table.Column<string>(nullable: true),
            },
            constraints: table =>
            {
                table.PrimaryKey("PK_AspNetUserClaims", x => x.Id);
                // Deleting a user likewise deletes all of that user's claim rows.
                table.ForeignKey(
                    name: "FK_AspNetUserClaims_AspNetUsers_UserId",
                    column: x => x.UserId,
                    principalTable: "AspNetUsers",
                    principalColumn: "Id",
                    onDelete: ReferentialAction.Cascade);
            });

        migrationBuilder.CreateTable(
            name: "AspNetUserLogins",
            columns: table => new
            {
                LoginProvider = table.Column<string>(maxLength: keyMaxLength, nullable: false),
                ProviderKey = table.Column<string>(maxLength: keyMaxLength, nullable: false),
                ProviderDisplayName = table.Column<string>(nullable: true),
                UserId = table.Column<string>(maxLength: keyMaxLength, nullable: false),
            },
            constraints: table =>
            {
                // The key is the provider plus the provider's key, so one external login can
                // belong to only one user. A user may still hold many logins, found through the
                // UserId index below.
                table.PrimaryKey("PK_AspNetUserLogins", x => new { x.LoginProvider, x.ProviderKey });
                table.ForeignKey(
                    name: "FK_AspNetUserLogins_AspNetUsers_UserId",
                    column: x => x.UserId,
                    principalTable: "AspNetUsers",
                    principalColumn: "Id",
                    onDelete: ReferentialAction.Cascade);
            });

        // AspNetUserRoles is the link table between users and roles and has no columns beyond the
        // two keys.
        migrationBuilder.CreateTable(
            name: "AspNetUserRoles",
            columns: table => new
            {
                UserId = table.Column<string>(maxLength: keyMaxLength, nullable: false),
                RoleId = table.Column<string>(maxLength: keyMaxLength, nullable: false),
            },
            constraints: table =>
            {
                // The composite key rejects giving the same role to the same user twice.
                table.PrimaryKey("PK_AspNetUserRoles", x => new { x.UserId, x.RoleId });
                table.ForeignKey(
                    name: "FK_AspNetUserRoles_AspNetRoles_RoleId",
                    column: x => x.RoleId,
                    principalTable: "AspNetRoles",
                    principalColumn: "Id",
                    onDelete: ReferentialAction.Cascade);
                // With cascades on both sides, deleting either the user or the role removes the
                // link row.
                table.ForeignKey(
                    name: "FK_AspNetUserRoles_AspNetUsers_UserId",
                    column: x => x.UserId,
                    principalTable: "AspNetUsers",
                    principalColumn: "Id",
                    onDelete: ReferentialAction.Cascade);
            });

        migrationBuilder.CreateTable(
            name: "AspNetUserTokens",
            columns: table => new
            {
                UserId = table.Column<string>(maxLength: keyMaxLength, nullable: false),
                LoginProvider = table.Column<string>(maxLength: keyMaxLength, nullable: false),
                Name = table.Column<string>(maxLength: keyMaxLength, nullable: false),
                Value = table.Column<string>(nullable: true),
            },
            constraints: table =>
            {
                // The key allows one Value per user, provider and token name, so storing that same
                // triple again has to update the row rather than insert a second.
                table.PrimaryKey("PK_AspNetUserTokens", x => new { x.UserId, x.LoginProvider, x.Name });
                table.ForeignKey(
                    name: "FK_AspNetUserTokens_AspNetUsers_UserId",
                    column: x => x.UserId,
                    principalTable: "AspNetUsers",
                    principalColumn: "Id",
                    onDelete: ReferentialAction.Cascade);
            });

        // AspNetUserRoles and AspNetUserTokens get no UserId index here, because UserId is already
        // the leading column of their primary keys. Only the foreign keys that are not leading key
        // columns get their own index.
        migrationBuilder.CreateIndex(
            name: "IX_AspNetRoleClaims_RoleId",
            table: "AspNetRoleClaims",
            column: "RoleId");

        // The unique index gets the caller's filter for the column, or none when notNullFilter
        // returns null. On SQL Server a unique index treats NULLs as equal, so without the filter
        // a second role with a null NormalizedName would be rejected. With it, only non-null names
        // must be unique.
        migrationBuilder.CreateIndex(
            name: "RoleNameIndex",
            table: "AspNetRoles",
            column: "NormalizedName",
            unique: true,
            filter: notNullFilter("NormalizedName"));

        migrationBuilder.CreateIndex(
            name: "IX_AspNetUserClaims_UserId",
            table: "AspNetUserClaims",
            column: "UserId");

        migrationBuilder.CreateIndex(
            name: "IX_AspNetUserLogins_UserId",
            table: "AspNetUserLogins",
            column: "UserId");

        migrationBuilder.CreateIndex(
            name: "IX_AspNetUserRoles_RoleId",
            table: "AspNetUserRoles",
            column: "RoleId");

        // EmailIndex is not unique, so the schema lets two users share a normalized email. Any
        // rule against that is left to the application.
        migrationBuilder.CreateIndex(
            name: "EmailIndex",
            table: "AspNetUsers",
            column: "NormalizedEmail");

        // Same filtered-unique rule as RoleNameIndex: two users with a null NormalizedUserName do
        // not clash where the provider applies the filter.
        migrationBuilder.CreateIndex(
            name: "UserNameIndex",
            table: "AspNetUsers",
            column: "NormalizedUserName",
            unique: true,
            filter: notNullFilter("NormalizedUserName"));
    }

    /// <summary>
    /// Indexes are not dropped separately, since dropping a table drops its indexes with it.
    /// </summary>
    public static void Down(MigrationBuilder migrationBuilder)
    {
        // The five dependent tables go first. Dropping AspNetRoles or AspNetUsers while these rows
        // still reference them would fail on the foreign keys.
        migrationBuilder.DropTable(
            name: "AspNetRoleClaims");

        migrationBuilder.DropTable(
            name: "AspNetUserClaims");

        migrationBuilder.DropTable(
            name: "AspNetUserLogins");

        migrationBuilder.DropTable(
            name: "AspNetUserRoles");

        migrationBuilder.DropTable(
            name: "AspNetUserTokens");

        // The two principal tables go last. Neither references the other, so their order between
        // themselves does not matter.
        migrationBuilder.DropTable(
            name: "AspNetRoles");

        migrationBuilder.DropTable(
            name: "AspNetUsers");
    }
}

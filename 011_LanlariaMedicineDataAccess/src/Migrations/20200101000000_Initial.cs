/*
 * Builds the SQLite schema for dots, DummyDots, pathologies and sounds on an empty database, and
 * Down removes it again. Up creates the three tables without foreign keys first and Sounds last.
 * Sounds has to come last because its keys reference Dots and Pathologys, which must already
 * exist. DummyDots has a DotId column but no constraint, so the database itself does not tie those
 * rows to Dots.
 */
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

namespace Lanlaria.Medicine.DataAccess.Migrations
{
    /// <summary>
    /// Creates the four tables of DataContext; InitDatabase applies it through Migrate().
    /// </summary>
    [DbContext(typeof(DataContext))]
    [Migration("20200101000000_Initial")]
    public partial class Initial : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Dots has both the key Id and a separate plain DotId column. The Sounds foreign key
            // points at Id, so changing DotId never breaks a sound's link.
            migrationBuilder.CreateTable(
                name: "Dots",
                columns: table => new
                {
                    Id = table.Column<int>(nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    Type = table.Column<int>(nullable: false),
                    Name = table.Column<string>(nullable: true),
                    DummyId = table.Column<int>(nullable: false),
                    DotId = table.Column<int>(nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_Dots", x => x.Id);
                });

            // DotId here has no foreign key and no index, so removing a dot does not remove or
            // block its DummyDots rows at the database level.
            migrationBuilder.CreateTable(
                name: "DummyDots",
                columns: table => new
                {
                    Id = table.Column<int>(nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    Label = table.Column<int>(nullable: false),
                    DotId = table.Column<int>(nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_DummyDots", x => x.Id);
                });

            // The table name is spelled Pathologys. It must match the principalTable in the Sounds
            // key below and the ToTable call in the model snapshot.
            migrationBuilder.CreateTable(
                name: "Pathologys",
                columns: table => new
                {
                    Id = table.Column<int>(nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    Type = table.Column<int>(nullable: false),
                    Name = table.Column<string>(nullable: true),
                    Description = table.Column<string>(nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_Pathologys", x => x.Id);
                });

            migrationBuilder.CreateTable(
                name: "Sounds",
                columns: table => new
                {
                    Id = table.Column<int>(nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    Path = table.Column<string>(nullable: true),
                    Name = table.Column<string>(nullable: true),
                    DotId = table.Column<int>(nullable: false),
                    PathologyId = table.Column<int>(nullable: false),
                    AuscultationType = table.Column<int>(nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_Sounds", x => x.Id);
                    // Cascade means that deleting a Dots row deletes every Sounds row pointing at
                    // it; the Pathologys key below behaves the same way.
                    table.ForeignKey(
                        name: "FK_Sounds_Dots_DotId",
                        column: x => x.DotId,
                        principalTable: "Dots",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                    table.ForeignKey(
                        name: "FK_Sounds_Pathologys_PathologyId",
                        column: x => x.PathologyId,
                        principalTable: "Pathologys",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                });

            // These indexes on the two foreign-key columns back lookups of sounds by dot or by
            // pathology, such as finding the sound for one dot and pathology pair.
            migrationBuilder.CreateIndex(
                name: "IX_Sounds_DotId",
                table: "Sounds",
                column: "DotId");

            migrationBuilder.CreateIndex(
                name: "IX_Sounds_PathologyId",
                table: "Sounds",
                column: "PathologyId");
        }

        /// <summary>
        /// Sounds is dropped before the two tables its keys reference. DummyDots has no key, so its
        /// place in this order is free.
        /// </summary>
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.DropTable(name: "DummyDots");
            migrationBuilder.DropTable(name: "Sounds");
            migrationBuilder.DropTable(name: "Dots");
            migrationBuilder.DropTable(name: "Pathologys");
        }
    }
}

/*
 * Describes the same four tables that Initial creates, naming each entity by its CLR type name as
 * a string rather than by type. Because of that, the snapshot does not depend on how the entity
 * classes look now. The migrations test fails if this model and DataContext's live model differ.
 * Any change to an entity, a table name or a relationship therefore needs a new migration that
 * also rewrites this file. Within each entity, Id comes first and the remaining properties follow
 * in alphabetical order, not in column order.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;

namespace Lanlaria.Medicine.DataAccess.Migrations
{
    /// <summary>
    /// The model as the migrations leave it, compared with DataContext's model when a migration is
    /// added.
    /// </summary>
    [DbContext(typeof(DataContext))]
    partial class DataContextModelSnapshot : ModelSnapshot
    {
        protected override void BuildModel(ModelBuilder modelBuilder)
        {
            // This records the version of the EF Core tooling that wrote the snapshot.
            modelBuilder.HasAnnotation("ProductVersion", "3.1.32");

            modelBuilder.Entity("Lanlaria.Medicine.DataAccess.Models.Auscultation.Dot", b =>
                {
                    // ValueGeneratedOnAdd matches the autoincrement annotation in Initial: the
                    // database sets Id on insert.
                    b.Property<int>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("INTEGER");

                    // DotId is an ordinary int distinct from the key Id, and nothing here makes it
                    // unique.
                    b.Property<int>("DotId")
                        .HasColumnType("INTEGER");

                    b.Property<int>("DummyId")
                        .HasColumnType("INTEGER");

                    b.Property<string>("Name")
                        .HasColumnType("TEXT");

                    b.Property<int>("Type")
                        .HasColumnType("INTEGER");

                    b.HasKey("Id");

                    b.ToTable("Dots");
                });

            modelBuilder.Entity("Lanlaria.Medicine.DataAccess.Models.Auscultation.DummyDot", b =>
                {
                    b.Property<int>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("INTEGER");

                    // No relationship is declared for DummyDot, so DotId is only a column here,
                    // just as the table has no constraint on it.
                    b.Property<int>("DotId")
                        .HasColumnType("INTEGER");

                    b.Property<int>("Label")
                        .HasColumnType("INTEGER");

                    b.HasKey("Id");

                    b.ToTable("DummyDots");
                });

            modelBuilder.Entity("Lanlaria.Medicine.DataAccess.Models.Auscultation.Pathology", b =>
                {
                    b.Property<int>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("INTEGER");

                    b.Property<string>("Description")
                        .HasColumnType("TEXT");

                    b.Property<string>("Name")
                        .HasColumnType("TEXT");

                    b.Property<int>("Type")
                        .HasColumnType("INTEGER");

                    b.HasKey("Id");

                    b.ToTable("Pathologys");
                });

            modelBuilder.Entity("Lanlaria.Medicine.DataAccess.Models.Auscultation.Sound", b =>
                {
                    b.Property<int>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("INTEGER");

                    b.Property<int>("AuscultationType")
                        .HasColumnType("INTEGER");

                    b.Property<int>("DotId")
                        .HasColumnType("INTEGER");

                    b.Property<string>("Name")
                        .HasColumnType("TEXT");

                    b.Property<string>("Path")
                        .HasColumnType("TEXT");

                    b.Property<int>("PathologyId")
                        .HasColumnType("INTEGER");

                    b.HasKey("Id");

                    b.HasIndex("DotId");

                    b.HasIndex("PathologyId");

                    b.ToTable("Sounds");
                });

            // Relationships are set in a second Entity block for Sound, after every entity type is
            // declared, so that HasOne can refer to Dot and Pathology by name.
            modelBuilder.Entity("Lanlaria.Medicine.DataAccess.Models.Auscultation.Sound", b =>
                {
                    // This adds a Dot navigation on Sound with no inverse collection on Dot, since
                    // WithMany takes no argument. IsRequired matches the non-null DotId column.
                    b.HasOne("Lanlaria.Medicine.DataAccess.Models.Auscultation.Dot", "Dot")
                        .WithMany()
                        .HasForeignKey("DotId")
                        .OnDelete(DeleteBehavior.Cascade)
                        .IsRequired();

                    b.HasOne("Lanlaria.Medicine.DataAccess.Models.Auscultation.Pathology", "Pathology")
                        .WithMany()
                        .HasForeignKey("PathologyId")
                        .OnDelete(DeleteBehavior.Cascade)
                        .IsRequired();
                });
        }
    }
}

/*
 * Creates the SQLite schema: Tasks, with Generations and Results owned by a task,
 * GenerationRelations linking a generation to a result by kind, and Geometry and Images rows per
 * result. Up adds tables parents first and indexes afterwards. Down drops children first, so no
 * foreign key is left pointing at a missing table. Guids and timestamps are stored as TEXT,
 * booleans as INTEGER.
 */
using System;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace GenerativeDesignServer.Storage.Migrations
{
    /// <inheritdoc />
    public partial class InitialCreate : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Tasks holds one row per study: its guid, status as an integer, names, the
            // BatchTypeJson text, size and generation settings, and progress counters.
            migrationBuilder.CreateTable(
                name: "Tasks",
                columns: table => new
                {
                    Id = table.Column<int>(type: "INTEGER", nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    TaskGuid = table.Column<Guid>(type: "TEXT", nullable: false),
                    CreatedAt = table.Column<DateTimeOffset>(type: "TEXT", nullable: false),
                    Status = table.Column<int>(type: "INTEGER", nullable: false),
                    StudyName = table.Column<string>(type: "TEXT", nullable: false),
                    StudyTypeName = table.Column<string>(type: "TEXT", nullable: false),
                    Strategy = table.Column<string>(type: "TEXT", nullable: false),
                    BatchTypeJson = table.Column<string>(type: "TEXT", nullable: false),
                    SizeEstimate = table.Column<long>(type: "INTEGER", nullable: false),
                    HasGeometry = table.Column<bool>(type: "INTEGER", nullable: false),
                    IsMultiStageOptimization = table.Column<bool>(type: "INTEGER", nullable: false),
                    MaxGeneration = table.Column<int>(type: "INTEGER", nullable: false),
                    PopulationSize = table.Column<int>(type: "INTEGER", nullable: false),
                    LastGenerationWritten = table.Column<int>(type: "INTEGER", nullable: false),
                    LastGenerationCompleted = table.Column<int>(type: "INTEGER", nullable: false),
                    CompletedSolutions = table.Column<int>(type: "INTEGER", nullable: false)
                },
                constraints: table =>
                {
                    // Id is the key the other tables reference; TaskGuid gets its own unique index
                    // further down.
                    table.PrimaryKey("PK_Tasks", x => x.Id);
                });

            // One row per generation of a task, with the random state it started from, which may
            // be null.
            migrationBuilder.CreateTable(
                name: "Generations",
                columns: table => new
                {
                    Id = table.Column<int>(type: "INTEGER", nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    Generation = table.Column<int>(type: "INTEGER", nullable: false),
                    InitialRandomState = table.Column<byte[]>(type: "BLOB", nullable: true),
                    TaskId = table.Column<int>(type: "INTEGER", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_Generations", x => x.Id);
                    // Deleting a task deletes its generations, and through them their relation
                    // rows.
                    table.ForeignKey(
                        name: "FK_Generations_Tasks_TaskId",
                        column: x => x.TaskId,
                        principalTable: "Tasks",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                });

            // Each evaluated design, placed by task, generation and SolutionId, with its GraphInfo
            // kept as JSON text.
            migrationBuilder.CreateTable(
                name: "Results",
                columns: table => new
                {
                    Id = table.Column<int>(type: "INTEGER", nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    Guid = table.Column<Guid>(type: "TEXT", nullable: false),
                    SolutionId = table.Column<int>(type: "INTEGER", nullable: false),
                    Generation = table.Column<int>(type: "INTEGER", nullable: false),
                    GraphInfoJson = table.Column<string>(type: "TEXT", nullable: false),
                    TaskId = table.Column<int>(type: "INTEGER", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_Results", x => x.Id);
                    // Deleting a task deletes its results, and through them their geometry and
                    // images.
                    table.ForeignKey(
                        name: "FK_Results_Tasks_TaskId",
                        column: x => x.TaskId,
                        principalTable: "Tasks",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                });

            // All three relation subtypes share this table, told apart by GenerationRelationType:
            // 0 Result, 1 Parent, 2 HallOfFame, by the enum's order.
            migrationBuilder.CreateTable(
                name: "GenerationRelations",
                columns: table => new
                {
                    Id = table.Column<int>(type: "INTEGER", nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    GenerationRelationType = table.Column<int>(type: "INTEGER", nullable: false),
                    GenerationId = table.Column<int>(type: "INTEGER", nullable: false),
                    ResultId = table.Column<int>(type: "INTEGER", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_GenerationRelations", x => x.Id);
                    // Deleting a generation deletes its relation rows.
                    table.ForeignKey(
                        name: "FK_GenerationRelations_Generations_GenerationId",
                        column: x => x.GenerationId,
                        principalTable: "Generations",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                    // No onDelete is given, so this key uses NoAction: a result cannot be deleted
                    // on its own while a relation still refers to it.
                    table.ForeignKey(
                        name: "FK_GenerationRelations_Results_ResultId",
                        column: x => x.ResultId,
                        principalTable: "Results",
                        principalColumn: "Id");
                });

            // A result's geometry, stored as the JSON text of its list.
            migrationBuilder.CreateTable(
                name: "Geometry",
                columns: table => new
                {
                    Id = table.Column<int>(type: "INTEGER", nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    Data = table.Column<string>(type: "TEXT", nullable: false),
                    ResultId = table.Column<int>(type: "INTEGER", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_Geometry", x => x.Id);
                    table.ForeignKey(
                        name: "FK_Geometry_Results_ResultId",
                        column: x => x.ResultId,
                        principalTable: "Results",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                });

            // Image bytes are stored raw as a BLOB, not as base64 text.
            migrationBuilder.CreateTable(
                name: "Images",
                columns: table => new
                {
                    Id = table.Column<int>(type: "INTEGER", nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    Data = table.Column<byte[]>(type: "BLOB", nullable: false),
                    ResultId = table.Column<int>(type: "INTEGER", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_Images", x => x.Id);
                    table.ForeignKey(
                        name: "FK_Images_Results_ResultId",
                        column: x => x.ResultId,
                        principalTable: "Results",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                });

            // A result can be linked to one generation once per kind, for example as both Result
            // and HallOfFame, but never twice as Parent.
            migrationBuilder.CreateIndex(
                name: "IX_GenerationRelations_GenerationId_ResultId_GenerationRelationType",
                table: "GenerationRelations",
                columns: new[] { "GenerationId", "ResultId", "GenerationRelationType" },
                unique: true);

            // Serves lookups by result, which the index above cannot serve because GenerationId
            // leads it.
            migrationBuilder.CreateIndex(
                name: "IX_GenerationRelations_ResultId",
                table: "GenerationRelations",
                column: "ResultId");

            migrationBuilder.CreateIndex(
                name: "IX_Generations_TaskId",
                table: "Generations",
                column: "TaskId");

            // A unique ResultId allows at most one geometry row per result.
            migrationBuilder.CreateIndex(
                name: "IX_Geometry_ResultId",
                table: "Geometry",
                column: "ResultId",
                unique: true);

            // Likewise at most one image per result.
            migrationBuilder.CreateIndex(
                name: "IX_Images_ResultId",
                table: "Images",
                column: "ResultId",
                unique: true);

            // Each result guid names one row.
            migrationBuilder.CreateIndex(
                name: "IX_Results_Guid",
                table: "Results",
                column: "Guid",
                unique: true);

            // At most one result per task, generation and solution number; because TaskId leads,
            // this index also serves lookups by task alone.
            migrationBuilder.CreateIndex(
                name: "IX_Results_TaskId_Generation_SolutionId",
                table: "Results",
                columns: new[] { "TaskId", "Generation", "SolutionId" },
                unique: true);

            // Each task guid names exactly one task.
            migrationBuilder.CreateIndex(
                name: "IX_Tasks_TaskGuid",
                table: "Tasks",
                column: "TaskGuid",
                unique: true);
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Relations go first because they reference both Generations and Results.
            migrationBuilder.DropTable(
                name: "GenerationRelations");

            // Geometry and Images reference Results, so they must be gone before Results is
            // dropped.
            migrationBuilder.DropTable(
                name: "Geometry");

            migrationBuilder.DropTable(
                name: "Images");

            // Generations and Results reference Tasks, so Tasks is dropped last.
            migrationBuilder.DropTable(
                name: "Generations");

            migrationBuilder.DropTable(
                name: "Results");

            migrationBuilder.DropTable(
                name: "Tasks");
        }
    }
}

/*
 * Runs AQSDK end to end: the constructor builds a new SQLite database in its own temp folder from
 * the Aquarium.sql script and points AQUARIUM_DB at it, so every Read in Imaging.SQL opens that
 * file. Each test then calls Run, which invokes the entry point with an -Output: switch into the
 * same folder and captures what is printed, and checks the lines written to the output file. The
 * environment variable and Console.Out are process-wide, and each test instance sets them again.
 */
using Microsoft.Data.Sqlite;
using System;
using System.IO;
using System.Reflection;
using Xunit;

namespace AQSDK.Tests
{
    // Each test starts AQSDK through its entry point, against a database made from Aquarium.sql.
    public class ProgramTests
    {
        /// <summary>
        /// xUnit creates a new instance for each test, so each test gets its own folder, database
        /// and output file.
        /// </summary>
        private string folder = Path.Combine(Path.GetTempPath(), "aqsdk-" + Guid.NewGuid());
        private string output;

        public ProgramTests()
        {
            Directory.CreateDirectory(folder);
            output = Path.Combine(folder, "out.txt");
            string db = Path.Combine(folder, "aquarium.db");
            using (var connection = new SqliteConnection("Data Source=" + db))
            {
                connection.Open();
                var command = connection.CreateCommand();
                // The whole script is sent as one command, and ExecuteNonQuery runs each of its
                // statements in turn.
                command.CommandText = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Aquarium.sql"));
                command.ExecuteNonQuery();
            }
            Environment.SetEnvironmentVariable("AQUARIUM_DB", db);
        }

        // Runs AQSDK with args and -Output:, and returns what it printed.
        private string Run(params string[] args)
        {
            // -Output: goes last, so it is present whatever args holds.
            string[] switches = [.. args, "-Output:" + output];
            var console = new StringWriter();
            Console.SetOut(console);
            // Main is static, so the target is null, and the switches are wrapped in object[] so
            // they arrive as the single string[] argument.
            Assembly.Load("AQSDK").EntryPoint.Invoke(null, new object[] { switches });
            return console.ToString();
        }

        [Fact]
        public void HelpPrintsUsage()
        {
            Assert.Contains("AQSDK -Search:<SEARCH_STRING>", Run("-help"));
            Assert.False(File.Exists(output));
        }

        [Fact]
        public void QueryListsLibrariesApartFromPlaylists()
        {
            Run("-Query");
            Assert.Equal(new[] { "[Libraries]", "Anatomy", "Procedures", "[Playlists]", "Morning Consults",
                "[Diagnoses]", "Cataract", "Glaucoma", "Macular Degeneration", "[Treatments]", "Eye Drops", "Laser", "Surgery" },
                File.ReadAllLines(output));
        }

        [Fact]
        public void SearchWritesMediaFilesOfMatches()
        {
            Run("-Search:LASER");
            // "LASER" matches lower-case media names because the search compares both sides in
            // lower case.
            Assert.Equal(new[] { "glaucoma_laser.mp4", "glaucoma_laser_2.mp4" }, File.ReadAllLines(output));
        }

        [Fact]
        public void FiltersSelectByDiagnosisTreatmentAndPlaylist()
        {
            Run("-Diag:Glaucoma", "-Treat:Laser", "-Playlist:Procedures", "-Shownames");
            // With -Shownames the file holds presentation names, not media files.
            Assert.Equal(new[] { "Glaucoma Laser" }, File.ReadAllLines(output));
        }

        [Fact]
        public void MissingDatabasePrintsMessage()
        {
            Environment.SetEnvironmentVariable("AQUARIUM_DB", Path.Combine(folder, "missing.db"));
            // The read-only open does not create a missing file, so SQLite's open error is what
            // gets printed.
            Assert.Contains("unable to open database file", Run("-Query"));
            Assert.False(File.Exists(Path.Combine(folder, "missing.db")));
        }
    }
}

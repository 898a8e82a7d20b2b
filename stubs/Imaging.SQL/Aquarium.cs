// Stands in for the Aquarium maker's Imaging.SQL library: reads the lists from an SQLite file,
// the one that AQUARIUM_DB names, else Aquarium.db in the current folder.
using Microsoft.Data.Sqlite;
using System;
using System.Collections.Generic;

namespace Imaging.SQL
{
    public class dbAquariumPlaylist
    {
        public int ID { get; set; }
        public string Name { get; set; }
        public bool IsInternalLibrary { get; set; }
    }

    public class Diagnosis
    {
        public string Name { get; set; }
    }

    public class Treatment
    {
        public string Name { get; set; }
    }

    public class Presentation
    {
        public string Name { get; set; }
        public string MediaFile { get; set; }
    }

    public class PlayList
    {
        private List<dbAquariumPlaylist> items = Aquarium.Read("SELECT ID, Name, IsInternalLibrary FROM Playlist ORDER BY Name",
            r => new dbAquariumPlaylist { ID = r.GetInt32(0), Name = r.GetString(1), IsInternalLibrary = r.GetBoolean(2) });

        public List<dbAquariumPlaylist>.Enumerator GetEnumerator()
        {
            return items.GetEnumerator();
        }
    }

    public class MoviesDiag
    {
        private List<Diagnosis> items = Aquarium.Read("SELECT Name FROM Diagnosis ORDER BY Name", r => new Diagnosis { Name = r.GetString(0) });

        public List<Diagnosis>.Enumerator GetEnumerator()
        {
            return items.GetEnumerator();
        }
    }

    public class MoviesTreat
    {
        private List<Treatment> items = Aquarium.Read("SELECT Name FROM Treatment ORDER BY Name", r => new Treatment { Name = r.GetString(0) });

        public List<Treatment>.Enumerator GetEnumerator()
        {
            return items.GetEnumerator();
        }
    }

    public class MoviesPresNoUI
    {
        private List<Presentation> items = new List<Presentation>();

        public string Search { get; set; } = "";
        public string DiagFilter { get; set; } = "All";
        public string TreatFilter { get; set; } = "All";
        public int? PlaylistID { get; set; }

        // search: the presentations whose name or media file holds Search; else those that the filters select.
        public void Load(bool search)
        {
            string sql = "SELECT p.Name, p.MediaFile FROM Presentation p LEFT JOIN Diagnosis d ON d.ID = p.DiagnosisID"
                + " LEFT JOIN Treatment t ON t.ID = p.TreatmentID WHERE ";
            if (search)
            {
                sql += "instr(lower(p.Name), lower($0)) > 0 OR instr(lower(p.MediaFile), lower($0)) > 0";
            }
            else
            {
                sql += "(lower($1) = 'all' OR lower(d.Name) = lower($1)) AND (lower($2) = 'all' OR lower(t.Name) = lower($2))"
                    + " AND ($3 IS NULL OR p.ID IN (SELECT PresentationID FROM PlaylistItem WHERE PlaylistID = $3))";
            }
            items = Aquarium.Read(sql + " ORDER BY p.Name", r => new Presentation { Name = r.GetString(0), MediaFile = r.GetString(1) },
                Search, DiagFilter, TreatFilter, PlaylistID);
        }

        public List<Presentation>.Enumerator GetEnumerator()
        {
            return items.GetEnumerator();
        }
    }

    static class Aquarium
    {
        // Runs sql on the database, opened read-only, with the values bound as $0, $1, ...; one item a row.
        public static List<T> Read<T>(string sql, Func<SqliteDataReader, T> item, params object[] values)
        {
            var list = new List<T>();
            var file = new SqliteConnectionStringBuilder
            {
                DataSource = Environment.GetEnvironmentVariable("AQUARIUM_DB") ?? "Aquarium.db",
                Mode = SqliteOpenMode.ReadOnly
            };
            using (var connection = new SqliteConnection(file.ToString()))
            {
                connection.Open();
                var command = connection.CreateCommand();
                command.CommandText = sql;
                for (int i = 0; i < values.Length; i++)
                {
                    command.Parameters.AddWithValue("$" + i, values[i] ?? DBNull.Value);
                }
                using (var reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        list.Add(item(reader));
                    }
                }
            }
            return list;
        }
    }
}

/*
 * A command-line tool that reads switches and writes one of three plain-text reports to an output
 * file. The reports are a catalogue of libraries, playlists, diagnoses and treatments; the media
 * files that match a search text; or presentations filtered by diagnosis, treatment and playlist.
 * Parsing only sets flags and values, and when several modes are set, query wins over search and
 * search wins over filtering. Every report line goes through AddText into a single stream, which
 * is opened only when a mode was chosen. Any exception is reduced to its message on the console.
 */
using Imaging.SQL;
using System;
using System.IO;
using System.Linq;
using System.Text;

namespace AQSDK
{
    class Program
    {
        static void Main(string[] args)
        {
            bool queryLib = false;
            bool searchFile = false;
            bool queryImages = false;
            bool showNames = false;
            string textToFind = "";
            string outFile = "AQSDK.OUT";
            string filterDiag = "All";
            string filterTreat = "All";
            string filterPlaylist = "- Everything -";

            try
            {
                foreach (var arg in args)
                {
                    // Help prints the usage text and the break stops parsing the remaining
                    // arguments, but flags set by earlier arguments still take effect.
                    if (arg.ToLower() == "-help" || arg.ToLower() == "-?" || arg.ToLower() == "\\?")
                    {
                        Console.WriteLine("");
                        Console.WriteLine("The AQSDK.EXE program accepts the following switches and combinations:");
                        Console.WriteLine("");
                        Console.WriteLine("AQSDK -Query [-Output:<VALID_PATH>, default AQSDK.OUT]");
                        Console.WriteLine("");
                        Console.WriteLine("AQSDK -Search:<SEARCH_STRING> [-Output:<VALID_PATH>, default AQSDK.OUT]");
                        Console.WriteLine("");
                        Console.WriteLine("AQSDK [-Diag:<DIAGNOSE_ON_DB>] [-Treat:<TREATMENT_ON_DB>]");
                        Console.WriteLine("\t[-Playlist:<PLAYLIST_ON_DB>] [-Output:<VALID_PATH>, default AQSDK.OUT]");
                        Console.WriteLine("\t[-Shownames]");
                        break;
                    }
                    if (arg.ToLower() == "-query")
                    {
                        queryLib = true;
                        continue;
                    }
                    if (arg.ToLower() == "-shownames")
                    {
                        showNames = true;
                        continue;
                    }
                    // Value switches are matched with Contains on the lowered argument, so their
                    // values come out lowercased, e.g. "-Search:Knee" yields "knee" and
                    // "-Output:C:\Out.txt" yields "c:\out.txt".
                    if (arg.ToLower().Contains("-search:"))
                    {
                        searchFile = true;
                        textToFind = arg.ToLower().Replace("-search:", "");
                        continue;
                    }
                    if (arg.ToLower().Contains("-diag:"))
                    {
                        queryImages = true;
                        filterDiag = arg.ToLower().Replace("-diag:", "");
                        continue;
                    }
                    if (arg.ToLower().Contains("-treat:"))
                    {
                        queryImages = true;
                        filterTreat = arg.ToLower().Replace("-treat:", "");
                        continue;
                    }
                    if (arg.ToLower().Contains("-playlist:"))
                    {
                        queryImages = true;
                        filterPlaylist = arg.ToLower().Replace("-playlist:", "");
                        continue;
                    }
                    if (arg.ToLower().Contains("-output:"))
                    {
                        outFile = arg.ToLower().Replace("-output:", "");
                        continue;
                    }
                }

                // Stays null when no mode switch was given, so no file is created and nothing is
                // written.
                FileStream sw = null;

                if (queryLib || searchFile || queryImages)
                {
                    // File.Create overwrites an existing output file.
                    sw = File.Create(outFile);
                }

                if (queryLib)
                {
                    AddText(sw, "[Libraries]");
                    PlayList pl = new PlayList();
                    // The same playlist collection is enumerated twice, first for internal
                    // libraries and then for the rest, so each section header comes before its own
                    // entries.
                    foreach (dbAquariumPlaylist playlist in pl)
                    {
                        if (playlist.IsInternalLibrary)
                        {
                            AddText(sw, playlist.Name);
                        }
                    }
                    AddText(sw, "[Playlists]");
                    foreach (dbAquariumPlaylist playlist in pl)
                    {
                        if (!playlist.IsInternalLibrary)
                        {
                            AddText(sw, playlist.Name);
                        }
                    }
                    AddText(sw, "[Diagnoses]");
                    MoviesDiag md = new MoviesDiag();
                    foreach (Diagnosis dg in md)
                    {
                        AddText(sw, dg.Name);
                    }
                    AddText(sw, "[Treatments]");
                    MoviesTreat mt = new MoviesTreat();
                    foreach (Treatment tr in mt)
                    {
                        AddText(sw, tr.Name);
                    }
                }
                else if (searchFile)
                {
                    MoviesPresNoUI mp = new MoviesPresNoUI();
                    mp.Search = textToFind;
                    mp.Load(true);
                    // Each matching presentation contributes its media file path, one per line.
                    foreach (Presentation p in mp)
                    {
                        AddText(sw, p.MediaFile);
                    }
                }
                else if (queryImages)
                {
                    MoviesPresNoUI mp = new MoviesPresNoUI();

                    // Parsing lowercased the value, so "all" is restored to the "All" casing that
                    // the unfiltered default uses.
                    if (filterDiag == "all")
                        filterDiag = "All";

                    mp.DiagFilter = filterDiag;

                    if (filterTreat == "all")
                        filterTreat = "All";

                    mp.TreatFilter = filterTreat;

                    PlayList pl = new PlayList();
                    // Names are compared in lowercase with the lowered filter; if several
                    // playlists match, the last one's ID is kept, and if none match, PlaylistID is
                    // never assigned.
                    foreach (dbAquariumPlaylist playlist in pl)
                    {
                        if (playlist.Name.ToLower() == filterPlaylist)
                        {
                            mp.PlaylistID = playlist.ID;
                        }
                    }

                    mp.Load(false);
                    foreach (Presentation p in mp)
                    {
                        // -Shownames switches the output from media file paths to presentation
                        // names.
                        if (showNames == true)
                        {
                            AddText(sw, p.Name);
                        }
                        else
                        {
                            AddText(sw, p.MediaFile);
                        }
                    }
                }

                if (sw != null)
                {
                    // Closing flushes the report and releases the file.
                    sw.Close();
                }
            }
            catch (Exception ex)
            {
                // Only the message is shown, and Main then returns normally.
                Console.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// Appends CRLF to the value and writes its UTF-8 bytes; GetBytes emits no byte-order mark,
        /// so "abc" becomes 5 bytes. The stream must be open, which holds because it is called only
        /// after a mode has created the file.
        /// </summary>
        private static void AddText(FileStream fs, string value)
        {
            value += "\r\n";
            byte[] info = new UTF8Encoding(true).GetBytes(value);
            fs.Write(info, 0, info.Length);
        }
    }
}

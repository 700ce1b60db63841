/*
 * Runs a command-line tool over an SQLite database. Main opens db.sqlite3 in the current directory
 * and applies the schema. It then picks a command by the first argument and the argument count,
 * calls HistoryMgr or History, and prints the result. It returns 0, or prints the usage and
 * returns 1. OpenDatabase must run before any query.
 */
using TGMTcs;
using System;
using System.IO;

namespace FaceKYC_UI
{
    class Program
    {
        // Opens the SQLite file and creates the tables of schema.sql (shipped beside the exe) where they are missing.
        public static void OpenDatabase(string filePath)
        {
            TGMTsqlite.GetInstance().Open(filePath);
            TGMTsqlite.GetInstance().ExecuteNonQuery(File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "schema.sql")));
        }

        public static int Main(string[] args)
        {
            OpenDatabase("db.sqlite3");
            // The command's name and its count of words, so that a command with missing words prints the usage.
            switch (args.Length == 0 ? "" : args[0] + args.Length)
            {
                // For example, appear p1 a.jpg 90 12 has five words and gives appear5, while last
                // alone gives last1 and falls to the usage.
                case "appear5":
                    // The usage puts personID before imagePath, but AddAppear takes the image path
                    // first, so args[2] and args[1] are passed crosswise; int.Parse throws on a
                    // non-numeric percent or elapsed.
                    HistoryMgr.GetInstance().AddAppear(args[2], args[1], int.Parse(args[3]), int.Parse(args[4]));
                    Console.WriteLine("recorded");
                    break;
                case "last2":
                    History history = HistoryMgr.GetInstance().GetLastAppear(args[1]);
                    Console.WriteLine(history == null ? "no appearance" : string.Join(" | ", history.ToArray()));
                    break;
                case "delete2":
                    Console.WriteLine(HistoryMgr.GetInstance().DeleteAppear(args[1]));
                    break;
                case "save5":
                    Console.WriteLine(new History { percent = int.Parse(args[1]), imagePath1 = args[2], imagePath2 = args[3], elapsed = int.Parse(args[4]) }.Save());
                    break;
                case "remove2":
                    Console.WriteLine(new History { id = int.Parse(args[1]) }.Delete());
                    break;
                default:
                    Console.WriteLine("usage: appear <personID> <imagePath> <percent> <elapsed> | last <personID> | delete <personID> | save <percent> <imagePath1> <imagePath2> <elapsed> | remove <id>");
                    // A nonzero exit code tells callers that no command ran.
                    return 1;
            }
            return 0;
        }
    }
}

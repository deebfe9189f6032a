/*
 * Drives the built console program end to end through a pseudo-terminal. Each test starts its own
 * Terminal, types lines into it, waits for prompts in the captured output, and checks what was
 * printed or the exit code. A background task copies the output into a shared buffer. WaitFor
 * moves a cursor through that buffer so each wait only matches text printed after the previous
 * match, which means tests must wait for prompts in the order the program prints them. Seats
 * parses the seat grid out of the text a wait returns, and Add books the first free seat and
 * returns to the menu.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using Xunit;

namespace A4
{
    /// <summary>
    /// The built program run as its user runs it: inside a pseudo-terminal made by script, since
    /// Console.ReadKey needs a terminal and option 3 leaves through Environment.Exit.
    /// </summary>
    sealed class Terminal : IDisposable
    {
        readonly Process process;
        readonly StringBuilder output = new StringBuilder();
        int read; // End of the text last waited for

        public Terminal()
        {
            // script runs the command inside a pseudo-terminal: -q keeps it quiet, -f flushes
            // output as it comes, -e passes back the child's exit code, -c gives the command, and
            // the typescript goes to /dev/null.
            var start = new ProcessStartInfo("script") { WorkingDirectory = AppContext.BaseDirectory, RedirectStandardInput = true, RedirectStandardOutput = true };
            foreach (string arg in new[] { "-qfec", "dotnet Program.dll", "/dev/null" })
            {
                start.ArgumentList.Add(arg);
            }
            start.Environment.Remove("TERM"); // No terminal type, so Console.Clear adds no escape codes to the output
            process = Process.Start(start);
            // Reads until Read returns 0 at end of stream, locking the buffer because WaitFor
            // reads it on the test thread.
            Task.Run(() =>
            {
                char[] buffer = new char[4096];
                int count;
                while ((count = process.StandardOutput.Read(buffer, 0, buffer.Length)) > 0)
                {
                    lock (output) output.Append(buffer, 0, count);
                }
            });
        }

        /// <summary>
        /// The newline acts as Enter, and the flush makes the program see the line at once.
        /// </summary>
        public void Type(string line) { process.StandardInput.Write(line + "\n"); process.StandardInput.Flush(); }

        /// <summary>
        /// An empty line is just Enter, which answers a prompt waiting for any key.
        /// </summary>
        public void Key() { Type(""); }

        // Waits for text printed after the text last waited for, and returns all printed up to its end.
        public string WaitFor(string text)
        {
            // Assert.Fail throws once the deadline passes, which is the only way out of the loop
            // besides a match.
            DateTime deadline = DateTime.Now.AddSeconds(30);
            while (true)
            {
                lock (output)
                {
                    // The search starts at the cursor, so a menu printed earlier cannot satisfy a
                    // wait for the next menu.
                    int at = output.ToString().IndexOf(text, read, StringComparison.Ordinal);
                    if (at >= 0)
                    {
                        // The returned text runs from the old cursor through the match, and the
                        // cursor then moves past it; for example, with read at 10 and the text
                        // found at 40 with length 5, it returns 35 characters and sets read to 45.
                        string printed = output.ToString(read, at + text.Length - read);
                        read = at + text.Length;
                        return printed;
                    }
                    if (DateTime.Now > deadline) Assert.Fail("\"" + text + "\" was not printed after:\n" + output.ToString(read, output.Length - read));
                }
                // Sleeps outside the lock so the reader task can append meanwhile.
                Thread.Sleep(20);
            }
        }

        /// <summary>
        /// A process still running after 30 seconds fails the test instead of hanging it.
        /// </summary>
        public int ExitCode() { Assert.True(process.WaitForExit(30000)); return process.ExitCode; }

        /// <summary>
        /// Kill(true) also ends the dotnet process started under script.
        /// </summary>
        public void Dispose() { if (!process.HasExited) process.Kill(true); process.Dispose(); }
    }

    public class ProgramTests
    {
        const string Menu = "3-Exit Program";
        const string Retry = "Please enter either the number 1, 2, or 3.";
        const string SeatPrompt = "Please select a seat";
        const string RemovePrompt = "Enter the person seat or name to remove them";

        // The four grid lines printed just before the given text, as the 16 seats in array order.
        static string[] Seats(string printed)
        {
            // Carriage returns from the terminal's line endings and empty lines are dropped, and
            // the last line is the awaited text itself. That leaves the four lines before it as
            // the grid, each with four space-separated cells, giving 16.
            string[] lines = printed.Replace("\r", "").Split('\n', StringSplitOptions.RemoveEmptyEntries);
            return string.Join(" ", lines[^5..^1]).Split(' ');
        }

        /// <summary>
        /// A free seat shows its label, such as R2S3, while a taken one shows the name.
        /// </summary>
        static bool IsFree(string seat) { return Regex.IsMatch(seat, "^R[1-4]S[1-4]$"); }

        // Adds the name on the first seat shown free, and returns the seats as they were shown before.
        static string[] Add(Terminal t, string name)
        {
            t.Type("1");
            t.WaitFor("What is your name?");
            t.Type(name);
            string[] seats = Seats(t.WaitFor(SeatPrompt));
            t.Type(Array.Find(seats, IsFree));
            t.WaitFor("Congratz you got the seat!");
            t.Key();
            t.WaitFor(Menu);
            // The grid from before booking is returned, so a caller's Array.Find with IsFree on it
            // names the seat just booked.
            return seats;
        }

        [Fact]
        public void MenuRefusesALetterAndAnyOtherNumberAndComesBackOnAKey()
        {
            using var t = new Terminal();
            t.WaitFor(Menu);
            t.Type("x");
            Assert.Contains("Invalid Character!", t.WaitFor(Retry));
            t.Key();
            t.WaitFor(Menu);
            t.Type("7");
            // 7 is a number outside 1 to 3, so only the retry message appears.
            Assert.DoesNotContain("Invalid Character!", t.WaitFor(Retry));
            t.Key();
            t.WaitFor(Menu);
        }

        [Fact]
        public void ThreeEndsTheProgram()
        {
            using var t = new Terminal();
            t.WaitFor(Menu);
            t.Type("3");
            // The exit code reaches here through script's -e option.
            Assert.Equal(0, t.ExitCode());
        }

        [Fact]
        public void AddPutsTheNameOnTheChosenFreeSeat()
        {
            using var t = new Terminal();
            t.WaitFor(Menu);
            t.Type("1");
            t.WaitFor("What is your name?");
            t.Type("Ann");
            string[] seats = Seats(t.WaitFor(SeatPrompt));
            int free = Array.FindIndex(seats, IsFree);
            t.Type(seats[free]);
            string[] shown = Seats(t.WaitFor("Congratz you got the seat!"));
            // The expected grid is the one shown before, with the chosen seat replaced by the
            // name.
            seats[free] = "Ann";
            Assert.Equal(seats, shown);
            t.Key();
            t.WaitFor(Menu);
        }

        [Fact]
        public void AddAsksAgainForABlankNameAndTheNameTaken()
        {
            using var t = new Terminal();
            t.WaitFor(Menu);
            t.Type("1");
            t.WaitFor("What is your name?");
            t.Type("");
            t.WaitFor("You must enter a name! It can not be blank");
            t.Type("Taken");
            t.WaitFor("You can not have that as your name");
            t.Type("Ann");
            t.WaitFor(SeatPrompt);
        }

        [Fact]
        public void AddRefusesABlankSeatALabelThatIsNoSeatAndATakenSeatAndGoesBackOnB()
        {
            using var t = new Terminal();
            t.WaitFor(Menu);
            string annSeat = Array.Find(Add(t, "Ann"), IsFree);
            t.Type("1");
            t.WaitFor("What is your name?");
            t.Type("Bob");
            t.WaitFor(SeatPrompt);
            t.Type("");
            t.WaitFor("You must enter a valid seat!");
            // R5S1 has the label's shape, but there is no fifth row.
            t.Type("R5S1");
            t.WaitFor("You must enter a valid seat!");
            t.Type(annSeat);
            t.WaitFor("That seat is taken!");
            t.Type("b");
            t.WaitFor(Menu);
        }

        [Fact]
        public void AddSaysSoWhenNoSeatIsFree()
        {
            using var t = new Terminal();
            t.WaitFor(Menu);
            // Each Add returns the grid before its booking, so the loop stops once that grid had
            // one free seat left, the one just taken. With 16 free seats, this takes 16 calls.
            while (Add(t, "Ann").Count(IsFree) > 1) { }
            t.Type("1");
            t.WaitFor("What is your name?");
            t.Type("Bob");
            t.WaitFor("All seats are taken!");
            t.Key();
            t.WaitFor(Menu);
        }

        [Fact]
        public void RemoveFreesTheSeatByNameAndBySeat()
        {
            using var t = new Terminal();
            t.WaitFor(Menu);
            string annSeat = Array.Find(Add(t, "Ann"), IsFree);
            string bobSeat = Array.Find(Add(t, "Bob"), IsFree);
            t.Type("2");
            t.WaitFor(RemovePrompt);
            t.Type("Ann");
            t.WaitFor("The user was removed!");
            t.Key();
            t.WaitFor(Menu);
            t.Type("2");
            // The grid shown above the removal prompt now has Ann's label back on her seat.
            string[] seats = Seats(t.WaitFor(RemovePrompt));
            Assert.Contains(annSeat, seats);
            Assert.DoesNotContain("Ann", seats);
            t.Type(bobSeat);
            t.WaitFor("The user was removed!");
            t.Key();
            t.WaitFor(Menu);
            t.Type("2");
            seats = Seats(t.WaitFor(RemovePrompt));
            Assert.Contains(bobSeat, seats);
            Assert.DoesNotContain("Bob", seats);
        }

        [Fact]
        public void RemoveOffersMenuOrRetryWhenNoSeatOrNameMatches()
        {
            using var t = new Terminal();
            t.WaitFor(Menu);
            t.Type("2");
            t.WaitFor(RemovePrompt);
            t.Type("Nobody");
            t.WaitFor("You did enter a valid name or seat!");
            // After a failed removal, an empty answer gets its own message, 2 asks again, and 1
            // returns to the menu.
            t.Type("");
            t.WaitFor("You can not enter nothing!");
            t.Type("2");
            t.WaitFor(RemovePrompt);
            t.Type("Nobody");
            t.WaitFor("You did enter a valid name or seat!");
            t.Type("1");
            t.WaitFor(Menu);
        }
    }
}

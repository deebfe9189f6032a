using System;

namespace A4
{
    /// <summary>
    /// Holds the seat grid as static state shared by the menu, add and remove paths for the whole
    /// run.
    /// </summary>
    class Program
    {
        // This method allows the user to add a persons name to a seat number
        public static void AddUser()
        {
            // Variables
            string seat = "";
            string checkSeat = "";

            bool nameCheck = true;
            bool seatCheck = true;
            int userNumsNotFound = 0;
            int rowNum = 1;
            int column = 1;
            int plusCount = 0;

            Name = "";
            Console.Clear();

            // Asks for name of person and does checks
            Console.WriteLine("What is your name?"); // Asks user for name
            while (nameCheck)
            {
                Name = Console.ReadLine();

                if (Name == " " || Name == "" || Name == null) // Checks if the user put nothing for their name, or input ended
                {
                    Console.WriteLine("You must enter a name! It can not be blank");
                }
                else if (Name == "Taken" || System.Text.RegularExpressions.Regex.IsMatch(Name, "^R[1-4]S[1-4]$")) // Checks if someone is trying to put their name as taken or as a seat number, which would be a bug
                {
                    Console.WriteLine("\nYou can not have that as your name");
                    Console.WriteLine("What is your name?");
                }
                else
                {
                    nameCheck = false;
                }
            }
            Console.Clear(); // Clears the console

            // Randomizes seats being taken already
            Random r = new Random();

            // Random filling happens here rather than at startup, so removing a user before any
            // add sees the full set of free seats.
            if (randomizeronetime == 1)
            {
                for (int i = 0; i < seats.Length; i++)
                {
                    // Each seat is taken with about a one-in-two chance, so anywhere from 0 to 16
                    // seats can start out taken.
                    int level = r.Next(2); // A random number generator that can only give 0 or 1
                    if (level == 1)
                    {
                        seats[i] = "Taken";
                    } // If the ranomdom number is 1 it makes that seat taken

                }
                randomizeronetime = 0; // Makes sure that it only runs one time.
            }

            // Seat layout: R1S1 = Row 1 Seat 1
            Console.WriteLine(seats[0] + " " + seats[1] + " " + seats[2] + " " + seats[3] + "\n" + seats[4] + " " + seats[5] + " " + seats[6] + " " + seats[7] + "\n" +
                seats[8] + " " + seats[9] + " " + seats[10] + " " + seats[11] + "\n" + seats[12] + " " + seats[13] + " " + seats[14] + " " + seats[15]); // Displays the seats

            foreach (string userSeat in seats)
            {
                if (userSeat == "Taken") // Counts the taken seats
                {
                    plusCount++;
                }
            }
            if(plusCount == seats.Length) // Does the check
            {
                Console.WriteLine("Sorry all the seats are taken!\nPress any character to go back to the main menu");
                Console.ReadKey();
                Menu();
            }

            // As mentioned the number of a seat is located before the S. Ex. R1S1 = row one seat one. 
            // This loop checks whether any seat still shows its own seat number, which means it is free.
            for (int index = 0; index < seats.Length; index++) 
            {
                // Column runs 1 to 4; at 5 it wraps to the next row. Index 4 therefore builds
                // "R2S1", matching the layout of the seats array.
                if (column == 5) // Keeps track of which row and seat it is on
                {
                    rowNum++;
                    column = 1;
                }
                // This creates the seat number dependings on what row and seat it's on
                checkSeat = "R" + rowNum + "S" + column;

                // Any value other than the seat's own label, whether "Taken" or a name, counts as
                // occupied.
                if (seats[index] != checkSeat) // The seat no longer shows its seat number, so it is taken
                {
                    userNumsNotFound++; // Counts the taken seats
                }
                // The count can only reach 16 on the last index, and only when no seat still shows
                // its label.
                if(userNumsNotFound == seats.Length) // Checks to see if every seat is taken
                {
                    Console.WriteLine("All seats are taken! Press any key to got back to the main menu to remove a user or exit.");
                    Console.ReadKey();
                    Menu();
                }
                column++; // Continues to the next seat in the array and +1s the column
            }

            Console.WriteLine("\nPlease select a seat by typing in the seat name. ex: R1S1-R4S4. If the seat says 'Taken' it is unavalible" +
                "\nYou can enter 'b' to go back to main menu");
            while (seatCheck) // Runs the seat check which lets them select their seat
            {
                seat = Console.ReadLine(); // Read's what the user selected
                Console.WriteLine(seat);
                // Makes sure that they enter a seat and make sure it is a valid seat. ex. if the the a, user enter ABS, it will tell them it's not valid and ask them to type it again. 
                if (seat == " " || seat == "") 
                {
                    Console.WriteLine("You must enter a valid seat!\nex: R1S1-R4S4. Or press 'b' to go back to the main menu.");
                    if (seat == "b")
                    {
                        Menu();
                    }
                }
                else if (seat != "R1S1" && seat != "R1S2" && seat != "R1S3" && seat != "R1S4" && seat != "R2S1" && seat != "R2S2" && seat != "R2S3"
                    && seat != "R2S4" && seat != "R3S1" && seat != "R3S2" && seat != "R3S3" && seat != "R3S4" && seat != "R4S1" && seat != "R4S2" && seat != "R4S3" && seat != "R4S4")
                {
                    Console.WriteLine("You must enter a valid seat!\nex: R1S1-R4S4. Or press 'b' to go back to the main menu.");
                    if (seat == "b")
                    {
                        Menu();
                    }
                }
                else if (Array.IndexOf(seats, seat) < 0) // Makes sure the chosen seat is still free
                {
                    Console.WriteLine("That seat is taken! Please choose another seat.");
                }

                // If their chosen seat checks out it puts them in the seat and let's them know they are in
                else
                {
                    seatCheck = false;
                }
            }

            Console.Clear(); // Clears the console

            int count = 0;

            // This loop is looking at every seat. The seats are in an array made up seats containing the name and seat number. 
            // Once it finds the seat it puts the persons name on the seat saying their taken.
            foreach (string seatName in seats)
            {
                // Labels are unique, so at most one seat matches and gets the name.
                if (seat == seats[count]) // If the user selected seat is on of the seats this saves it and displays it with their name attached to it
                {
                    seats[count] = Name;
                }
                count++;
            }
            // Prints out the seat layout with users seat taken. (stays with them until they are removed) 
            Console.WriteLine(seats[0] + " " + seats[1] + " " + seats[2] + " " + seats[3] + "\n" + seats[4] + " " + seats[5] + " " + seats[6] + " " + seats[7] + "\n" +
                seats[8] + " " + seats[9] + " " + seats[10] + " " + seats[11] + "\n" + seats[12] + " " + seats[13] + " " + seats[14] + " " + seats[15]);
            Console.WriteLine("\nCongratz you got the seat!\nPress any key to contiune");

            // This just gets the user back the the main menu
            Console.ReadKey();
            // The method leaves by calling Menu rather than returning, so control never comes back
            // here.
            Menu();

        }

        // This method lets the user find a user and remove them from their seat if the enter seat number or their name.
        public static void RemoveUser()
        {
            Console.Clear();
            string checkSeat;
            int rowNum = 1;
            int column = 1;
            int countNotFound = 0;

            string remName = "";
            checkSeat = "";

            // Prints out the seat layout
            // Seat layout: R1S1 = Row 1 Seat 1
            Console.WriteLine(seats[0] + " " + seats[1] + " " + seats[2] + " " + seats[3] + "\n" + seats[4] + " " + seats[5] + " " + seats[6] + " " + seats[7] + "\n" +
                seats[8] + " " + seats[9] + " " + seats[10] + " " + seats[11] + "\n" + seats[12] + " " + seats[13] + " " + seats[14] + " " + seats[15]);

            // Asks user which seat they would like to remove their name from
            Console.WriteLine("\nEnter the person seat or name to remove them from the seat. ex. R1S1 or Bob"); 

            remName = Console.ReadLine(); // Gets user input.

            // This loop checks every seat to see if the input matches a seat number or a name on a seat.
            for (int index = 0; index < seats.Length; index++)
            {
                if (column == 5) // Keeps track of which row and seat it is on
                {
                    rowNum++;
                    column = 1;
                }
                // This creates the seat number dependings on what row and seat it's on
                checkSeat = "R" + rowNum + "S" + column;

                // A seat counts as a miss if the input matches neither its label nor its current
                // text, or if it is free. So "R1S1" matches index 0 only while someone sits there.
                if ((remName != seats[index] && remName != checkSeat) || seats[index] == checkSeat) // Checks if the input matches neither the seat number nor the name on the seat, or the seat is free
                {
                    countNotFound++; // Plus 1s this variable if the input does not match this seat
                }
                // This is only true after all 16 seats have missed, at the last index.
                if (countNotFound == seats.Length) // This check if the count went all the way through because if it still 16 that means the name didn't match and isn't there
                {
                    // Displays text to the user asking if they want to try another one or go back to the main menu
                    Console.WriteLine("You did enter a valid name or seat!\nIf you would like to try again enter '2'\nIf you would like to go back to the main menu enter '1'");

                    // Only "1" or "2" leave this loop, each through another method call. Any other
                    // input just asks again.
                    while (true) // Runs this loop till they get it right
                    {
                        remName = Console.ReadLine(); // Reads in what the user says
                        if (remName == "1") // If it is one it will get the users back to main menus
                        {
                            Menu();
                        }
                        if (remName == "2") // If it is two it will get the users back to the question of what they want to remove thus allowing them to try again.
                        {
                            RemoveUser();
                        }
                        if (remName == " " || remName == "") // Catches if the user does not enter a valid input. At this point we already know they are in this menu so dont want then going to main.
                                                             // Thus the loop starts if they did not do either 1 or 2.
                        {
                            Console.WriteLine("You can not enter nothing!Enter '1' or '2'"); // Asks them to either enter one or two
                        }
                    }
                }
                column++; // Goes to the next seat in the array.
            }

            // A second pass rebuilds the labels from row 1, column 1, because the first pass left
            // them at the end of the grid.
            rowNum = 1;
            column = 1;
            checkSeat = "R" + rowNum + "S" + column;


            // Runs though the array
            for (int indexSeat = 0; indexSeat < seats.Length; indexSeat++)
            {
                if (column == 5)
                {
                    rowNum++;
                    column = 1;
                }
                checkSeat = "R" + rowNum + "S" + column;

                // If the checkSeat equals the seat they input and change it to the main array.
                if (remName == checkSeat)
                {
                    seats[indexSeat] = checkSeat;
                    Console.WriteLine("The user was removed! Press any key to go back to the main menu");
                    Console.ReadKey();
                    Menu();
                }
                // When a name sits on more than one seat, only the first in array order is freed,
                // since Menu is called straight after.
                if (remName == seats[indexSeat]) // If the seat chosen is the same as the persons name they typed in, it will remove that user
                {
                    seats[indexSeat] = checkSeat;
                    Console.WriteLine("The user was removed! Press any key to go back to the main menu");
                    Console.ReadKey();
                    Menu();
                }
                column++; // add another column if nothing matches so it goes to the next seat in the array.
            }
            // Reached only when no seat matched during this pass.
            Menu();
        }

        /// <summary>
        /// Each free seat holds its own label "R{row}S{col}"; a taken seat holds "Taken" or a
        /// person's name. Seat index is (row - 1) * 4 + (col - 1), so R2S3 sits at index 6. The add
        /// and remove checks rely on this rule.
        /// </summary>
        public static string[] seats = { "R1S1", "R1S2", "R1S3", "R1S4", "R2S1", "R2S2", "R2S3", "R2S4", "R3S1", "R3S2", "R3S3", "R3S4", "R4S1",
                "R4S2", "R4S3", "R4S4" }; // Create the main seat array
        public static string Name; // Create the user name variable that is a string thatshows the users name
        /// <summary>
        /// Reset to 0 after the first add, so random seating happens at most once per run and freed
        /// seats are not taken again at random.
        /// </summary>
        public static int randomizeronetime = 1; // Makes sure that randomized starts as 1 thus allowing it to run one time if the user chose to add a person.

        // Creates a menu
        public static void Menu()
        {
            int UserMenuInput;
            bool menuTest = true;
            UserMenuInput = 0;
            // The loop condition never changes, so the program ends only through option 3 or
            // through Environment.Exit.
            do
            {
                Console.Clear();
                // USers menu input.
                Console.WriteLine("1-Add User To Seat\n2-Remove User\n3-Exit Program");
                // Input that is no int, too big for one, or missing (input ended) is caught. After
                // bad input, UserMenuInput keeps its earlier value, which starts at 0 and so falls
                // through to the retry message.
                try // Makes sure that it doesn't die if they has something other than an int
                {
                    UserMenuInput = int.Parse(Console.ReadLine());
                }
                catch(Exception e) when (e is FormatException || e is OverflowException || e is ArgumentNullException) // If the user does enter anything but a number it will display this.
                {
                    Console.WriteLine("\nInvalid Character!");
                }

                if (UserMenuInput == 1) // If 1 runs the add user method which is help above.
                {
                    AddUser();
                }
                else if (UserMenuInput == 2) // If 2 runs the remove user which is the method above
                {
                    RemoveUser();
                }
                else if (UserMenuInput == 3) // If 3 terminates the program
                {
                    // Ends the process at once, so the ReadKey in Main is never reached from this
                    // path.
                    Environment.Exit(0);
                }
                else // If the user enter anything but 1,2,3
                {
                    Console.WriteLine("Please enter either the number 1, 2, or 3.\nPress any key to retry");
                    Console.ReadKey();
                }

            } while (menuTest);
        }

        // Main method
        static void Main(string[] args)
        {
            Menu();
            Console.ReadKey();
        }
    }
}

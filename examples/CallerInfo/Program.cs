using System;
using CloudDAL.Adapter54.Tools;

// Prints the caller ID and the diversion in force now of the user "ext@domain" given on the command line.
if (args.Length != 1)
{
    Console.WriteLine("usage: CallerInfo ext@domain");
    return 1;
}
// The argument must contain exactly one '@'. Otherwise GetUserEntry gives null and this prints "No
// user".
var user = User.GetUserEntry(args[0]);
if (user == null)
{
    Console.WriteLine($"No user {args[0]}");
    return 1;
}
Console.WriteLine($"User:          {args[0]} (id {user.UserId})");
Console.WriteLine($"Caller name:   {CallerId.GetName(user)}");
Console.WriteLine($"Caller number: {CallerId.GetNumber(user)}");
Console.WriteLine($"Public number: {CallerId.GetPublicNumber(user)}");
// This fetches the user again by id, now with diversions prefetched.
var diversion = Diversion.GetActivDiversion(user.UserId);
Console.WriteLine(diversion == null
    ? "Diversion:     none in force"
    : $"Diversion:     {diversion.DateTimeFrom:yyyy-MM-dd HH:mm} to {diversion.DateTimeTo:yyyy-MM-dd HH:mm}");
return 0;

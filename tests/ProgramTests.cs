/*
 * Runs each of two programs in-process against a fresh temporary main file and partial file, then
 * checks the main file's text for how many times the partial's full path appears as an entry. The
 * constructor creates a new directory and both files for every test instance.
 */
using System;
using System.IO;
using System.Reflection;
using Xunit;

public class ProgramTests
{
    readonly string dir = Directory.CreateTempSubdirectory().FullName;
    readonly string main, part;

    public ProgramTests()
    {
        main = Path.Combine(dir, "main.cuix");
        part = Path.Combine(dir, "part.cuix");
        File.WriteAllText(main, "<Main>\n  <Keep>x</Keep>\n</Main>\n");
        File.WriteAllText(part, "<Part/>");
        // An old timestamp makes any rewrite visible to State(), even when the written text
        // matches the old text.
        File.SetLastWriteTimeUtc(main, new DateTime(2000, 1, 1));
    }

    /// <summary>
    /// Loads the program by assembly name and calls its entry point with the arguments as its
    /// single string[] parameter.
    /// </summary>
    static void Run(string program, params string[] args) =>
        Assembly.Load(program).EntryPoint.Invoke(null, new object[] { args });

    // Untouched means neither rewritten nor changed.
    string State() => File.GetLastWriteTimeUtc(main) + File.ReadAllText(main);

    /// <summary>
    /// Splitting on the path gives one more piece than it has occurrences, so one entry yields two
    /// pieces and a count of 1.
    /// </summary>
    int Entries() => File.ReadAllText(main).Split(part).Length - 1;

    [Theory]
    [InlineData("CxCui2009")]
    [InlineData("SyvaRia")]
    public void AttachTwiceLeavesOneEntry(string program)
    {
        Run(program, "MainCui=" + main, "AddPartialCui=" + part);
        Run(program, "MainCui=" + main, "AddPartialCui=" + part);
        Assert.Equal(1, Entries());
        Assert.Contains("<Keep>x</Keep>", File.ReadAllText(main));
    }

    [Theory]
    [InlineData("CxCui2009")]
    [InlineData("SyvaRia")]
    public void DetachRemovesTheEntry(string program)
    {
        string before = State();
        Run(program, "MainCui=" + main, "RemovePartialCui=" + part);
        // Only this program must leave the file untouched when removing an entry that was never
        // added.
        if (program == "CxCui2009")
        {
            Assert.Equal(before, State());
        }
        Run(program, "MainCui=" + main, "AddPartialCui=" + part);
        Run(program, "MainCui=" + main, "RemovePartialCui=" + part);
        Assert.Equal(0, Entries());
    }

    [Theory]
    [InlineData("CxCui2009")]
    [InlineData("SyvaRia")]
    public void MissingMainFileIsLogged(string program)
    {
        string log = Path.ChangeExtension(Assembly.Load(program).Location, ".log");
        // The log can hold text from earlier runs, so only what is appended after this offset is
        // checked.
        long start = File.Exists(log) ? new FileInfo(log).Length : 0;
        string missing = Path.Combine(dir, "missing.cuix");
        Run(program, "MainCui=" + missing, "AddPartialCui=" + part);
        string entry = File.ReadAllText(log).Substring((int)start);
        Assert.StartsWith("[BEGIN ERROR]", entry);
        Assert.Contains(missing, entry);
        Assert.EndsWith("[END ERROR]\r\n", entry);
    }

    [Theory]
    [InlineData("CxCui2009")]
    [InlineData("SyvaRia")]
    public void MissingPartialIsSkippedAndBareArgumentsIgnored(string program)
    {
        string before = State();
        Run(program, "MainCui=" + main, "AddPartialCui=" + Path.Combine(dir, "missing.cuix"));
        Assert.Equal(before, State());
        // The bare argument has no '=', and it must not stop the attach that follows.
        Run(program, "verbose", "MainCui=" + main, "AddPartialCui=" + part);
        Assert.Equal(1, Entries());
    }
}

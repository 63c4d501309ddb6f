/*
 * Runs Program.Main on the Assets folder with audio language de and subtitle language Deutsch. It
 * captures everything written to the console and checks key lines of the run, which must end with
 * the menu level load.
 */
using Xunit;

public class ExampleTests : StoryScene
{
	[Fact]
	public void ExampleRunsTheStoryThroughToTheLevelLoad()
	{
		TextWriter console = Console.Out;
		StringWriter output = new StringWriter();
		Console.SetOut(output);
		Program.Main(new[] { Path.Combine(AppContext.BaseDirectory, "Assets"), "de", "Deutsch" });
		Console.SetOut(console);
		string text = output.ToString();
		Assert.Contains("owl: interactive sequence, frame hoot_0", text);
		Assert.Contains("it says: hoo-hoo", text);
		Assert.Contains(">: page_2 shown, narration de_page_2 at volume 0.70, subtitle \"Nachts ging sie auf die Jagd.\"", text);
		Assert.EndsWith("level loaded: menu" + Environment.NewLine, text);
	}
}

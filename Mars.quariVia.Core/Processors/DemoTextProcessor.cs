/*
 * Draws the Text string onto the context's preview bitmap and leaves the source bitmap untouched.
 */
using Mars.Common.Tools;
using Mars.quariVia.Core.Processing;

namespace Mars.quariVia.Core.Processors
{
	public class DemoTextProcessor : ProcessorBase
	{
		public string Text { get; set; }

		public override void Process(ProcessorContext context)
		{
			context.Preview.DrawDemoText(Text);
		}
	}
}

using System.Linq;
using System.Windows.Forms;
using NUnit.Framework;

namespace Framework.OldFramework.Windows.Forms.ComboForm
{
	[TestFixture]
	public class TestComboForm
	{
		private static string[] _fruit = new string[] { "apple", "apricot", "banana" };

		private static void Press(Control c, Keys key)
		{
			typeof(Control).GetMethod("OnKeyDown", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
				.Invoke(c, new object[] { new KeyEventArgs(key) });
		}

		private static bool ListShown()
		{
			return Application.OpenForms.OfType<formComboForm>().Any();
		}

		private static T OnForm<T>(T box) where T : TextBoxBase
		{
			Form form = new Form();
			form.Controls.Add(box);
			form.Show();
			box.Focus();
			return box;
		}

		[Test]
		public void TypingOpensTheListAndTheChosenItemFillsTheBox()
		{
			TextBox box = OnForm(new TextBox());
			comboFormWizard.CreateComboForm(box, new TextChangeNotifier(box), _fruit, filterTools.startsWith);
			box.Text = "ap";
			Assert.IsTrue(ListShown());
			Press(box, Keys.Down);
			Press(box, Keys.Down);
			Assert.AreEqual("apricot", box.Text);
			Press(box, Keys.Escape);
			Assert.AreEqual("ap", box.Text);
			Assert.IsFalse(ListShown());
		}

		[Test]
		public void IntelisenseCompletesTheWordAtTheCaret()
		{
			RichTextBox box = OnForm(new RichTextBox());
			comboFormWizard.CreateIntelisenceComboForm(box, new TextChangeNotifier(box), _fruit, filterTools.startsWith);
			box.AppendText("1 + b");
			Press(box, Keys.Down);
			Press(box, Keys.Enter);
			Assert.AreEqual("1 + banana", box.Text);
			Assert.IsFalse(ListShown());
		}
	}
}

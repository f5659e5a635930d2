using System.Collections.Generic;
using System.Threading;
using Microsoft.Win32;
using NUnit.Framework;
using Quabetro.INSITE.ApplicationFramework;

namespace Quabetro.INSITE.INSITEUtilities.Tests
{
	[TestFixture]
	public class UserApplicationContextTests
	{
		/// <summary>
		/// A single-instance application that notes its events and ends on a second start.
		/// </summary>
		public class NotingApplication : UserApplicationContext
		{
			public static List<string> Events = new List<string>();

			public NotingApplication()
			{
				Startup += delegate(object sender, StartupEventArgs e) { Events.Add("Startup " + e.NewInstance); };
				StartupArguments += delegate(object sender, StartupArgumentsEventArgs e)
				{
					Events.Add(e.Arguments[0] + " " + e.NewInstance);
					if (!e.NewInstance)
						ExitThread();
				};
				Shutdown += delegate { Events.Add("Shutdown"); };
			}
		}

		[Test]
		public void ASecondRunHandsItsArgumentsToTheRunningInstance()
		{
			Registry.CurrentUser.CreateSubKey(RegistrySetting.RegBaseKey).Close();
			// Mono ends a message loop only on the thread that first used X, so the first instance
			// runs here and the second start comes from another thread.
			Thread second = new Thread(delegate()
			{
				for (int wait = 0; wait < 100 && NotingApplication.Events.Count < 2; wait++)
					Thread.Sleep(50);
				UserApplicationContext.Run(new string[] { "second" }, typeof(NotingApplication));
				// Should the hand-over fail, the first instance is still ended, so the test ends.
				for (int wait = 0; wait < 100 && NotingApplication.Events.Count < 4; wait++)
					Thread.Sleep(50);
				if (NotingApplication.Events.Count < 4)
					UserApplicationContext.Current.ExitThread();
			});
			second.Start();

			UserApplicationContext.Run(new string[] { "first" }, typeof(NotingApplication));

			Assert.IsTrue(second.Join(5000));
			CollectionAssert.AreEqual(new string[] { "Startup True", "first True", "Startup False", "second False", "Shutdown" }, NotingApplication.Events);
			Assert.IsInstanceOf<NotingApplication>(UserApplicationContext.Current);
			Assert.AreSame(UserApplicationContext.Current.RunningForms, UserApplicationContext.Forms);
		}
	}
}

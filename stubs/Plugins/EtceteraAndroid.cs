// Stand-in for the Etcetera Android plug-in's phone dialogs and rating prompt: each call prints the dialog.
using System;

public class EtceteraAndroid
{
	public static void askForReview(int launchesUntilPrompt, int hoursUntilFirstPrompt, int hoursBetweenPrompts, string title, string message, bool isAmazonAppStore)
	{
		Console.WriteLine("[dialog] rating prompt asked for: " + title);
	}
	public static void showProgressDialog(string title, string message) { Console.WriteLine("[dialog] progress: " + title + " " + message); }
	public static void hideProgressDialog() { Console.WriteLine("[dialog] progress closed"); }
	public static void showAlert(string title, string message, string positiveButton) { Console.WriteLine("[dialog] alert: " + title + " - " + message + " [" + positiveButton + "]"); }
}

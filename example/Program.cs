// The start, the host's part: sets up the headless phone, creates the app, shows its MainPage and
// prints what is shown. The local settings file goes under LocalApplicationData.
using System;
using System.IO;
using DranoTor.Host;

Directory.CreateDirectory(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create));
Phone.Start();
Phone.Show(new DranoTor.App());
Phone.WaitFor(() => Phone.CurrentPage != null);
Console.WriteLine("on screen: " + Phone.CurrentPage.GetType().FullName);

using System;

namespace mischievousApp
{
	/// <summary>
	/// Starts mischievous: signs in to del.icio.us, then runs one command a line.
	/// </summary>
	class Program
	{
		/// <summary>
		/// The list of commands.
		/// </summary>
		const string Commands = "commands: top, next, add, delete, delete URL, reload, quit";

		/// <summary>
		/// Signs in, then reads commands until the input ends or quit.
		/// </summary>
		/// <param name="args">Your username and password.</param>
		static void Main(string[] args)
		{
			if(args.Length != 2)
			{
				Console.WriteLine("usage: mischievousApp USERNAME PASSWORD");
				return;
			}

			delicious del = new delicious();
			del.SetCredentials(args[0], args[1]);
			Console.WriteLine(Commands);

			// The link last shown by top or next, if any.
			UrlInfo shown = null;
			string line;
			while((line = Console.ReadLine()) != null && line != "quit")
			{
				try
				{
					if(line == "top" || line == "next")
					{
						shown = (line == "top") ? del.GetTop() : del.GetNext();
						if(shown == null)
							Console.WriteLine("no more links");
						else
							Console.WriteLine(shown.m_Url + "  " + shown.m_Description + "  [" + shown.m_Tag + "]");
					}
					else if(line == "add")
					{
						Console.Write("url: ");
						string url = Console.ReadLine();
						Console.Write("description: ");
						string desc = Console.ReadLine();
						Console.Write("tags: ");
						del.AddUrl(url, desc, Console.ReadLine());
					}
					else if(line == "delete")
					{
						if(shown == null)
						{
							Console.WriteLine("no link shown");
						}
						else
						{
							del.Delete(shown.m_Url);
							shown = null;
						}
					}
					else if(line.StartsWith("delete "))
					{
						UrlInfo u = new UrlInfo();
						u.m_Url = line.Substring("delete ".Length);
						del.Delete(u);
					}
					else if(line == "reload")
					{
						del.GetAll();
						shown = null;
					}
					else
					{
						Console.WriteLine(Commands);
					}
				}
				catch(Exception e)
				{
					Console.WriteLine(e.Message);
				}
			}
		}
	}
}

using System;
using System.Linq;
using System.Windows.Forms;
using System.Security.Cryptography;
using System.Threading;  
using System.Runtime.Remoting;                 // Required for Remoting
using System.Runtime.Remoting.Channels;        // Required for Remoting
using System.Runtime.Remoting.Channels.Ipc;    // Required for IPCChannel Remoting

using System.Runtime.InteropServices;
using System.Runtime.Remoting.Lifetime;

// This prevents recursive execution of our exe, it also allows for a remoting of
// the command line from a second instance to the running PelmeTro gui

namespace WindowsFormsApplication1
{
    class Program
    {    
        public static Form1 f1;
        public static IpcServerChannel serverChannel;

        [STAThread]

        static void Main(string[] args)
        {
            // Short waits let a launching process finish before this one tests the mutex, so a
            // fresh start is not mistaken for a running copy.
            System.Threading.Thread.Sleep(55); // give our calling program time to do his release -- otherwise we might exit our selves…
            LifetimeServices.LeaseTime = TimeSpan.FromHours(720);
            
            // The mutex name carries the user name, so each Windows user gets one running copy;
            // the Global prefix makes it visible across sessions.
            string UserLowerP = "Global\\Pelmetro" + Environment.UserName;

            System.Threading.Thread.Sleep(11); // if we run a few processes at co same time this can happen

            //Check for existing instance
            bool bNotRunning = false;
            Mutex singleInstance = new Mutex(true, UserLowerP, out bNotRunning);
            // The mutex must stay alive for the whole run; once collected, a second copy would see
            // no owner and start its own GUI.
            GC.KeepAlive(singleInstance);

            // prep another mutex for the different user GUI
            Mutex UserMutexName = new Mutex();
            
            if (!bNotRunning)
            {

                // Verb plus path from an Explorer entry is handed to the running copy over IPC,
                // and this process then exits.
                if (args.Length > 1) // if we are a view coming from a PelmeTro instance that is already running or a different user view coming in, notify and die
                    {
                        if (((args[0].ToLower() == "upload") | (args[0].ToLower() == "open") | (args[0].ToLower() == "view") |
                            (args[0].ToLower() == "share") | (args[0].ToLower() == "create") | (args[0].ToLower() == "makeplaylist")))
                        {
                            // there is a predecessor that we should notify
                            NotifyPredecessor(args[0].ToLower(), args[1]);
                            return;     // Shutdown this second instance 
                        }
                        else if (args[0].ToLower() == "-u")
                        {/* this is a different user, with separate GUI mutex */
                            // A -u start takes a session-local mutex named after the given user,
                            // so a second GUI can run beside the first without clashing.
                            string UserGUIMutName = "Local\\PelmetroGUser" + args[1].ToLower();
                            bool bGUINotRunning;
                            UserMutexName = new Mutex(true, UserGUIMutName, out bGUINotRunning);
                            if (bGUINotRunning)
                            {
                                Application.EnableVisualStyles();
                                Application.SetCompatibleTextRenderingDefault(false);
                                f1 = new Form1(args);
                                f1.FirstViewFromCommandLine = "different_user"; // signal different user mode
                                Application.Run(f1);
                                GC.KeepAlive(UserMutexName); // Keep reference to mutex until now
                                return;
                            }
                            NotifyPredecessor("-show_pelmetro_balloon", "");
                        }
                    
                }
                else if (args.Length == 1)
                {   // there is a predecessor that we should notify
                    // A single argument is treated as a file path with no verb.
                    NotifyPredecessor("", args[0]);
                    return;     // Shutdown this second instance 
                }
                else if (args.Length == 0)
                {
                    // A plain second start only asks the running copy to show its balloon.
                    NotifyPredecessor("-show_pelmetro_balloon", "");
                }
                return;

            }
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            if (args.Length != 0)
            {
                // Start the application
                f1 = new Form1(args);

                // The channel must be registered before the form runs, or the first request from a
                // second copy would find no listener.
                ListenForSuccessor();
                if (args.Length != 1)
                {
                    if (args.Length == 2)
                    {
                        // Only these verbs open a view at start-up; share, create and makeplaylist
                        // passed on a first start are not acted on here.
                        if (((args[0].ToLower() == "upload") | (args[0].ToLower() == "open") | (args[0].ToLower() == "view")))
                        {
                            f1.FirstViewFromCommandLine = args[1];
                        }
                    }
                }
                f1.serverChannel = serverChannel;
                Application.Run(f1);
            }
            else
            {
                // Start the application
                f1 = new Form1();

                ListenForSuccessor();

                f1.serverChannel = serverChannel;
                Application.Run(f1);
            }
            // Keeps both mutexes referenced until the message loop has ended.
            GC.KeepAlive(singleInstance); // Keep reference to mutex until now
            GC.KeepAlive(UserMutexName); // Keep reference to mutex until now

        }

        public static void ListenForSuccessor()
        {
            try
            {
                //Build Channel name off user
                string maulUserName = Environment.UserName;
                string ChannelNameAppend = maulUserName;
                // The channel name is built from the user name in the same way as in
                // NotifyPredecessor; both must match or the IPC call fails.
                string ChannelName = "PelmeTroIPC" + ChannelNameAppend;


                // Create a server channel for receiving a later instance's message
                serverChannel = new IpcServerChannel(ChannelName);
                ChannelServices.RegisterChannel(serverChannel, false);

                // Create the object that processes the message
                RemoteMessage Msg = new RemoteMessage(f1);

                // Add server method instances to be received
                RemotingServices.Marshal(Msg, "FirstInstance");
                
            }
            catch
            {
            }
        }

        public static void NotifyPredecessor(string verb, string file)
        {
            try
            {
                // Tell the original instance about this instance by remoting a message to it
                IpcClientChannel chan = new IpcClientChannel();
                ChannelServices.RegisterChannel(chan, false);

                string maulUserName = Environment.UserName;
                string ChannelNameAppend = maulUserName;
                string ChannelName = "PelmeTroIPC" + ChannelNameAppend;

                // Remoting the method name was SendMessage
                RemoteMessage Msg = (RemoteMessage)Activator.GetObject(typeof(RemoteMessage), "ipc://" + ChannelName + "/FirstInstance");
                if (!Msg.Equals(null))
                {
                    try
                    {
                        Msg.SendMessage(verb, file);

                    }
                    catch
                    {
                        MessageBox.Show("Another different version of Pelmetro is already running. Please close this other version and re-run Pelmetro", "Pelmetro multiple different versions error", MessageBoxButtons.OK, MessageBoxIcon.Stop);
                    }
                }
            }
            catch
            {
            }
        }
    }


    /// <summary>
    /// Runs inside the first instance; each call from a second copy arrives on a remoting thread,
    /// not the UI thread.
    /// </summary>
    internal class RemoteMessage : MarshalByRefObject
    {
        private Form1 MainForm;
        public RemoteMessage(Form1 MainForm)
        {
            this.MainForm = MainForm;
        }

        public void SendMessage(string verb, string file)
        {
              MainForm.IPCProcess(verb, file);
        }
    }
}

/*
 * Binds one named action to up to three tool strip items (menu, toolbar and context menu), so that
 * image, enabled state and click handling stay in step across them. A Command pushes its Image and
 * Enabled values to every non-null item and routes each item's Click to a single handler. A
 * Commands registry keeps commands unique by name. Whenever the application goes idle, the
 * registry calls each command's update handler so it can set Enabled. Application.Idle is raised
 * by the message loop of the thread that subscribed, so update handlers run on that thread.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;

namespace NETCommon.UI.Utils
{
	/// <summary>
	/// This class holds all created commands.
	/// It enables or disables all commands automatically if the application is idle
	/// </summary>
	public class Commands
	{
        /// <summary>
        /// Registered commands in insertion order; the idle handler walks this list, so update
        /// handlers run in the order the commands were added.
        /// </summary>
        private List<Command> commands;

		public Commands() {
            commands = new List<Command>();
            // The closure captures this instance's list, so each Commands object subscribes
            // separately and refreshes only its own commands. An exception from one update handler
            // is swallowed so the remaining commands are still updated on that idle pass.
            EventHandler onIdle = delegate {
                foreach (Command c in commands) {
                    if (c.updateHandler != null) {
                        try {
                            // The command is passed both as sender and inside the event args; an
                            // update handler typically sets its Enabled here.
                            c.updateHandler(c, new CommandEventArgs(c));
                        }
                        catch { }
                    }
                }
            };
            // Idle is raised each time the message loop has drained its queue, so update handlers
            // run often and should stay cheap.
            Application.Idle += onIdle;
		}

		public void Add(Command command) {
            // Contains compares through Command.Equals, that is by command name, so a second
            // command with the same name is ignored even if it has different items or handlers.
            if (!commands.Contains(command))
                commands.Add(command);
		}
	}

	/// <summary>
	/// This class extends EventArgs by a field to store a Command instance which is passed
	/// to the update callback method of a Command instance
	/// </summary>
	public class CommandEventArgs : EventArgs
	{
		/// <summary>
		/// Null when the parameterless constructor is used.
		/// </summary>
		private Command command;
		public CommandEventArgs(Command command) {
			this.command = command;
		}

		public CommandEventArgs() : this(null) { }

		public Command Command {
			get { return command; }
		}
	}

	/// <summary>
	/// This class represents an application command which can be handled together with its
	/// controls in an unified way
	/// </summary>
	public class Command : IEquatable<Command>
	{
		/// <summary>
		/// Builds a fresh array on each call in the fixed order toolbar, menu, context menu.
		/// Entries may be null, so every loop over it checks for null. This order decides which
		/// item's image wins when no image is passed.
		/// </summary>
		private ToolStripItem[] Items {
			get { return new ToolStripItem[] { toolStripItem, menuStripItem, ctxMenuStripItem }; }
		}

		private ToolStripItem toolStripItem = null;
		private ToolStripItem menuStripItem = null;
		private ToolStripItem ctxMenuStripItem = null;

		private string commandName = "";
		private Image image = null;
		private EventHandler handler = null;
        /// <summary>
        /// Internal so the Commands idle loop can call it directly. When it is null the command is
        /// never refreshed and keeps whatever Enabled value it was last given.
        /// </summary>
        internal EventHandler<CommandEventArgs> updateHandler = null;
		/// <summary>
		/// The items are not touched until Enabled is first set, so until then they keep the state
		/// they were created with.
		/// </summary>
		private bool enabled = false;

		/// <summary>
		/// Creates new Command instance. 
		/// </summary>
		/// <param name="commandName">Name of teh command (i.e. LandUseOpenAlterationCase). Used to identify the command</param>
		/// <param name="image">This image is used by toolstrip or menu strip items. If image is null, the element
		/// searches for an existing image by checking tool strip buttons and menu items. If no one is found image stays null.</param>
		/// <param name="handler">The method which should be executed if the command is clicked</param>
		/// <param name="updateHandler">The method to enable/disable the command</param>
		/// <param name="menuStripItem">The menu strip item used by the command</param>
		/// <param name="toolStripItem">The tool strip item used by the command</param>
		/// <param name="ctxMenuStripItem">The context menu item used by the command</param>
		public Command(string commandName, EventHandler handler, EventHandler<CommandEventArgs> updateHandler,
			ToolStripItem menuStripItem, ToolStripItem toolStripItem, ToolStripItem ctxMenuStripItem, Image image)
		{
			// The name is the command's identity for Equals and the Commands registry, so null or
			// empty is rejected. The update handler and all three items may be null.
			if (commandName== null || commandName == "") throw new ArgumentNullException("commandName");
			if (handler == null) throw new ArgumentNullException("handler");
            this.commandName = commandName;
			this.menuStripItem = menuStripItem;
			this.toolStripItem = toolStripItem;
			this.ctxMenuStripItem = ctxMenuStripItem;
			// find image
			if ((this.image = image) == null) {
                // Reached only when no image was passed, and takes the first item image found. For
                // example, given a toolbar button with an icon and a menu item without one, the
                // toolbar icon is used for both.
                foreach (ToolStripItem i in Items) {
                    if (i != null && i.Image != null) {
                        this.image = i.Image;
                        break;  // break in foreach
                    }
                }
			}
			// Writing through the property copies the chosen image onto every item, so all of them
			// show the same icon; when none was found, each item's image is set to null.
			this.Image = this.image;    // sets all images of item array
			this.handler = handler;
			this.updateHandler = updateHandler;
            // Every item's Click calls the one handler with this Command as sender rather than the
            // clicked item, so the handler can't tell which of the items was used.
            foreach (ToolStripItem i in Items) {
                if (i != null)
                    i.Click += delegate(object sender, EventArgs e) { handler(this, e); };
            }
		}

        /// <summary>
        /// The shorter overloads fill the missing items and the image with null and pass through
        /// the full constructor, so validation and image lookup apply to all of them.
        /// </summary>
        public Command(string commandName, EventHandler handler, EventHandler<CommandEventArgs> updateHandler,
            ToolStripItem menuStripItem): this(commandName, handler, updateHandler, menuStripItem, null, null, null)
        {}

        public Command(string commandName, EventHandler handler, EventHandler<CommandEventArgs> updateHandler,
            ToolStripItem menuStripItem, Image image): this(commandName, handler, updateHandler, menuStripItem, null, null, image)
        {}

        public Command(string commandName, EventHandler handler, EventHandler<CommandEventArgs> updateHandler,
            ToolStripItem menuStripItem, ToolStripItem toolStripItem): this(commandName, handler, updateHandler, menuStripItem, toolStripItem, null, null)
        {}

        public Command(string commandName, EventHandler handler, EventHandler<CommandEventArgs> updateHandler,
            ToolStripItem menuStripItem, ToolStripItem toolStripItem, Image image): this(commandName, handler, updateHandler, menuStripItem, toolStripItem, null, image)
        {}

        public Command(string commandName, EventHandler handler, EventHandler<CommandEventArgs> updateHandler,
            ToolStripItem menuStripItem, ToolStripItem toolStripItem, ToolStripItem ctxMenuItem): this(commandName, handler, updateHandler, menuStripItem, toolStripItem, ctxMenuItem, null)
        {}

		/// <summary>
		/// Initializes a command instance without registering any controls
		/// </summary>
		/// <param name="commandName"></param>
		internal Command(string commandName) {
			// Skips validation and wiring: there is no handler and there are no items, so Image
			// and Enabled only change fields.
			this.commandName = commandName;
		}

		/// <summary>
		/// Leaves the name empty; two such commands compare equal, so a Commands registry would
		/// keep only the first.
		/// </summary>
		public Command() { }

		public Image Image {
			// Setting null also clears the image on every attached item.
			set {
				image = value;
                foreach (ToolStripItem i in Items) {
                    if (i != null)
                        i.Image = image;
                }
			}
			get { return image; }
		}

		public string CommandName {
			get { return commandName; }
		}

		public bool Enabled {
			get { return enabled; }
			// Pushes the value to every attached item on each set, even if it is unchanged; with
			// no items it only updates the field.
			set {
				enabled = value;
                foreach (ToolStripItem i in Items) {
                    if (i != null)
                        i.Enabled = enabled;
                }
			}
		}

		/// <summary>
		/// Equality is by name only, and a null argument gives false.
		/// </summary>
		public bool Equals(Command other) {
			return other != null && other.commandName == commandName;
		}

		public override string ToString() {
			return commandName;
		}
	}
}

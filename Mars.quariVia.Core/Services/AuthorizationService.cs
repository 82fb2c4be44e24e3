/*
 * Keeps the administrator lock in the core settings: the locked mode, the lock-on-exit flag and
 * the password hash. Every change is saved right away, and locked mode and lock-on-exit changes
 * are also pushed to subscribers through their subjects. Unlocking, changing the password and
 * RequestAdminRights all go through AskPassword, which lets the call through when no password is
 * set. Passwords are stored as a salted PBKDF2 hash made by Rfc2898DeriveBytes.
 */
using System;
using System.Reactive.Subjects;
using System.Security.Cryptography;
using Mars.Common.Logging;
using Mars.quariVia.Core.Properties;

namespace Mars.quariVia.Core.Services
{
	/// <summary>
	/// The administrator lock: the password (kept as a salted hash), the locked mode and the lock on exit.
	/// </summary>
	internal class AuthorizationService : IAuthorizationService
	{
		private const string PasswordTitle = "Administrator password";
		/// <summary>
		/// For example, a 16-byte salt takes 24 Base64 characters and a 32-byte hash takes 44, so a
		/// stored password is 24 + 1 + 44 = 69 characters.
		/// </summary>
		private const int SaltSize = 16;
		private const int HashSize = 32;
		private const int Iterations = 10000;

		private readonly IMessagingService messagingService;
		private readonly Subject<bool> lockedModeChanged = new Subject<bool>();
		private readonly Subject<bool> lockOnExitChanged = new Subject<bool>();

		public AuthorizationService(IMessagingService messagingService)
		{
			this.messagingService = messagingService;
		}

		#region Locked mode

		public bool LockedMode
		{
			get { return Settings.Default.LockedMode; }
			set
			{
				// Setting the current value again does nothing: it causes no save, no log line and
				// no event.
				if (value == Settings.Default.LockedMode)
				{
					return;
				}
				Settings.Default.LockedMode = value;
				Settings.Default.Save();
				Log.InfoFormat("Locked mode: {0}", value);
				// The event is raised after the save, so subscribers that read LockedMode see the
				// new value.
				lockedModeChanged.OnNext(value);
			}
		}

		public IObservable<bool> LockedModeChanged
		{
			get { return lockedModeChanged; }
		}

		public void ToggleLockedMode()
		{
			if (LockedMode)
			{
				if (AskPassword())
				{
					LockedMode = false;
				}
				return;
			}

			// Locking needs a password. If the user cancels ChangePassword or sets an empty one,
			// the mode stays unlocked.
			if (!HasPassword)
			{
				messagingService.Info("Set the administrator password first: it will be asked to unlock the settings.");
				ChangePassword();
				if (!HasPassword)
				{
					return;
				}
			}
			LockedMode = true;
		}

		public bool RequestAdminRights()
		{
			// Unlocked mode grants the rights without a prompt. In locked mode the user must type
			// the password.
			return !LockedMode || AskPassword();
		}

		#endregion

		#region Lock on exit

		public bool LockOnExit
		{
			get { return Settings.Default.LockOnExit; }
		}

		public IObservable<bool> LockOnExitChanged
		{
			get { return lockOnExitChanged; }
		}

		public void ToggleLockOnExit()
		{
			// LockOnExit has no setter, so this method is the only place that flips it here. The
			// setting is saved before subscribers hear of the change.
			bool value = !LockOnExit;
			Settings.Default.LockOnExit = value;
			Settings.Default.Save();
			lockOnExitChanged.OnNext(value);
		}

		public void HandleApplicationExit()
		{
			if (LockOnExit)
			{
				// Goes through the LockedMode setter, so the change is saved and announced, and it
				// is skipped when the mode is already locked.
				LockedMode = true;
			}
		}

		#endregion

		#region Password

		private bool HasPassword
		{
			get { return !string.IsNullOrEmpty(Settings.Default.AdminPassword); }
		}

		public void ChangePassword()
		{
			// Replacing or removing an existing password first needs the current one.
			if (HasPassword && !AskPassword())
			{
				return;
			}

			string password;
			string repeated;
			// The second dialog is shown only when the first was confirmed. Cancelling either
			// leaves the stored password unchanged.
			if (!messagingService.InputDialog(PasswordTitle, "Enter the new password (leave it empty to remove the password):", out password) ||
				!messagingService.InputDialog(PasswordTitle, "Enter the new password again:", out repeated))
			{
				return;
			}
			if (password != repeated)
			{
				messagingService.Warn("The two passwords are different. The password is not changed.");
				return;
			}

			// An empty password is stored as "", which HasPassword treats as no password. Each new
			// password gets a fresh random salt.
			Settings.Default.AdminPassword = string.IsNullOrEmpty(password) ? "" : Hash(password, NewSalt());
			Settings.Default.Save();
			Log.Info("Administrator password changed");
			messagingService.Info(string.IsNullOrEmpty(password) ? "The password is removed." : "The password is changed.");
		}

		/// <summary>
		/// Asks the current password; true when it is right (or none is set). A wrong one is told to the user.
		/// </summary>
		private bool AskPassword()
		{
			if (!HasPassword)
			{
				return true;
			}

			string password;
			if (!messagingService.InputDialog(PasswordTitle, "Enter the administrator password:", out password))
			{
				return false;
			}
			// A null answer is checked as an empty string.
			if (!IsPasswordRight(password ?? ""))
			{
				Log.Warn("Wrong administrator password");
				messagingService.Error("The password is wrong.");
				return false;
			}
			return true;
		}

		private static bool IsPasswordRight(string password)
		{
			string stored = Settings.Default.AdminPassword;
			// Base64 never contains ':', so the first colon separates the salt from the hash. A
			// stored value without a colon matches no password.
			int separator = stored.IndexOf(':');
			if (separator < 0)
			{
				return false;
			}
			byte[] salt = Convert.FromBase64String(stored.Substring(0, separator));
			// The typed password is hashed again with the stored salt, and the whole "salt:hash"
			// string is compared.
			return Hash(password, salt) == stored;
		}

		private static byte[] NewSalt()
		{
			var salt = new byte[SaltSize];
			using (var random = new RNGCryptoServiceProvider())
			{
				random.GetBytes(salt);
			}
			return salt;
		}

		/// <summary>
		/// The stored form of a password: "salt:hash", both in Base64.
		/// </summary>
		private static string Hash(string password, byte[] salt)
		{
			using (var hash = new Rfc2898DeriveBytes(password, salt, Iterations))
			{
				return Convert.ToBase64String(salt) + ":" + Convert.ToBase64String(hash.GetBytes(HashSize));
			}
		}

		#endregion
	}
}

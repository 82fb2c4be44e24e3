/*
 * Shared service for admin-rights requests, password changes, locked mode and lock-on-exit; both
 * flags can be toggled and their changes are published as observables.
 */
using System;
using Mars.Common;

namespace Mars.quariVia.Core.Services
{
    [ServiceMeta(Shared = true)]
    public interface IAuthorizationService : IService
    {
        bool RequestAdminRights();
        
        bool LockedMode { get; set; }

        IObservable<bool> LockedModeChanged { get; }

        void ChangePassword();

        void ToggleLockedMode();

        bool LockOnExit { get; }

        IObservable<bool> LockOnExitChanged { get; }

        void ToggleLockOnExit();

        void HandleApplicationExit();
    }
}

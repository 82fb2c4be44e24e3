/*
 * Owns at most one camera settings form, created on the first Show and reused until it is
 * disposed. FormVisible emits true when a form is created and false when the user closes it. When
 * the form is disposed, its location is saved to settings and the reference cleared, so the next
 * Show builds a new form at the saved spot. Close, SetLocked and SetVisible do nothing while no
 * form exists.
 */
using System;
using Mars.quariVia.Core.Services;
using Mars.quariVia.Ps.Gui.Properties;
using Mars.quariVia.Core;
using Mars.quariVia.Ps.Camera;

using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Windows.Forms;
using System.Reactive;
using Mars.quariVia.Core.UI.HotKeys;

namespace Mars.quariVia.Ps.Gui
{
	class CameraSettingsUI : ICameraSettingsUI, IService
	{
        ICameraSettingsForm form;
        readonly Subject<bool> formVisible = new Subject<bool>();

		readonly ApplicationController applicationController;
        readonly Func<ICameraSettingsForm> createForm;
			
		public CameraSettingsUI(ApplicationController applicationController, Func<ICameraSettingsForm> createForm)
        {
			this.applicationController = applicationController;
            this.createForm = createForm;
			
		}
		
		public IObservable<bool> FormVisible
        {
			get { return formVisible; }
		}

		public void Show()
        {
            if (form == null)
            {
                CreateForm();
            }
            else
            {
                // On an existing form, Show only rebinds the form to the controller's current
                // camera; visibility is left to SetVisible.
                form.SetCamera(applicationController.Camera);
            }
		}
        
        public void Close()
        {
            if (form != null) form.Close();
		}
		
        public void SetLocked(bool locked)
        {
            if (form != null) form.SetLocked(locked);
        }
		
        public void SetVisible(bool visible)
        {
            if (form != null) form.Visible = visible;
        }

	    void CreateForm()
	    {
            form = createForm();
            
            Observable.FromEventPattern<FormClosedEventArgs>(form, "FormClosed")
                      .Subscribe(e => FormClosed(e.EventArgs));
            
            // Take(1) ends this subscription after the first Disposed event.
            Observable.FromEventPattern(form, "Disposed")
                      .Take(1)
                      .Subscribe(_ => FormDisposed());

            // The saved location is applied before Show, so the form opens where it was last
            // disposed.
            form.Location = Settings.Default.CameraControlsLocation;
            form.SetCamera(applicationController.Camera);
            form.Show();

            formVisible.OnNext(true);
	    }
	
	    void FormDisposed()
        {
            Settings.Default.CameraControlsLocation = form.Location;
            Settings.Default.Save();
            form = null;
        }
	
        void FormClosed(FormClosedEventArgs e)
        {
            // Only closes started by the user emit false; closes from code or from shutdown emit
            // nothing.
            if (e.CloseReason == CloseReason.UserClosing)
            {
                formVisible.OnNext(false);
            }
        }
    }
}

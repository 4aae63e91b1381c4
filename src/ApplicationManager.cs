/*
 * Holds the app-wide singleton that owns the service locator and the list of running processes.
 * The first read of current builds and initializes the manager and creates a persistent game
 * object whose ApplicationScript calls Update every frame. Update ticks each process in list
 * order, then services. Run appends a process, Stop removes and destroys it, and StopFromDestroy
 * only removes it without calling Destroy.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

using PelveTec.Accessibiliy;
using PelveTec.Inputs;
using PelveTec.Processes;
using PelveTec.Services;
using PelveTec.Events;

public class ApplicationManager
{	
	protected static ApplicationManager _instance;
    public static ApplicationManager current
    {
        get
        {
            // The instance is assigned before Initialize runs and the game object is made, so a
            // read of current during that setup returns it instead of building another.
            if (_instance == null)
            {
				_instance = new ApplicationManager();
				_instance.Initialize();
				
				GameObject gameObject = new GameObject("_ApplicationManager");
				gameObject.AddComponent<ApplicationScript>();
            }
            return _instance;
        }
    }
	
	public string Version = "0.0";
	
	public bool Initialized = false;
	
	public IServiceLocator Services;
	public List<IProcess> Processes = new List<IProcess>();
	
	protected IAccessibilityManager _accessibilityManager;
	protected IInputManager _inputManager;
	
	public bool PAUSE_PROCESSES = false;
	public bool PAUSE_SERVICES = false;
	
    public ApplicationManager()
	{

	}
	
	public void Initialize() 
	{
		// Repeated calls do nothing; Clear resets the flag, so a later Initialize builds a fresh
		// locator.
		if (Initialized)
			return;
		
		Services = new ServiceLocator();
		InitializeServices();
		
		Initialized = true;
    }
	
	public void Clear()
	{
		Initialized = false;
		
		AccessibilityManager.ClearSingleton();
		
		foreach(IProcess process in Processes)
		{
			process.Destroy();
		}
		Processes = new List<IProcess>();
		
		Services.Clear();
    }
	
	public void Run(IProcess process)
	{
		Processes.Add(process);
	}
	
	public void Stop(IProcess process)
	{
		Processes.Remove(process);
		if (process != null)
			process.Destroy();
	}
	
	public void StopFromDestroy(IProcess process)
	{
		Processes.Remove(process);
	}
	
	public void Restart()
	{
		Services.Clear();
		Processes = new List<IProcess>();
	}
	
	public void Update()
    {
		// An indexed loop lets processes be run or stopped during an update without throwing,
		// unlike foreach. A process added here is updated in the same frame, while removing an
		// earlier entry shifts the list and skips one process this frame.
		for (int i = 0; i < Processes.Count; i++)
		{
			IProcess process = Processes[i];
			if (process == null)
				continue;
			
			// While PAUSE_PROCESSES is set, only processes whose ignorePause is true keep
			// updating.
			if (PAUSE_PROCESSES == false)
			{
				process.Update();
			}
			else
			{
				if (process.ignorePause == true)
				{
					process.Update();
				}
			}
        }
		
		if (PAUSE_SERVICES == false)
		{
			UpdateServices();
		}
    }
	
	public string DebugProcesses()
	{
		string debug = string.Empty;
		// Enumeration throws InvalidOperationException if the list changes mid-loop; the error is
		// logged and the partial text is returned.
		try
		{
			foreach(IProcess process in Processes)
			{
				debug += "\n" + process;	
			}
		}
		catch (InvalidOperationException er)
		{
			Debug.LogError("Process Error:" + er);
		}
		return debug;
	}
	
	public void Error(string message)
	{
	}
	
	public void InitializeServices()
	{
		Services.Add<IDataLoader>(new XMLLoader());
		Services.Add<ITextureLoader>(new TextureLoader());
		
		Services.Add<IEventManager>(EventManager.SERVICE_NAME, new EventManager());
	}
	
	public void UpdateServices()
	{
	}
}

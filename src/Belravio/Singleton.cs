/*
 * Base MonoBehaviour that exposes one scene instance of T through Instance, found lazily by a
 * scene search. Awake destroys any extra object, optionally keeps the survivor across scene loads,
 * then calls the overridable Setup.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Belravio
{
		public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
		{
				public bool Persistent = false;

				protected static T instance;
		
				public static T Instance
				{
						get
						{
								if (instance == null)
								{
										instance = (T)FindObjectOfType (typeof(T));
								}
				
								return instance;
						}
				}

				protected void Awake()
				{
						// Instance is resolved here, so the object the search returns wins, and
						// any other copy is destroyed before Setup runs.
						if (this != Singleton<T>.Instance)
						{
								Destroy (gameObject);
								return;
						}
				
						if (Persistent)
						{
								DontDestroyOnLoad (gameObject);
						}
			
						Setup ();
				}
				
				protected virtual void Setup()
				{
				}

		}
}

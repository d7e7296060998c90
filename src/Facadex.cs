/*
 * Lazily creates one Facadex as the shared PureMVC facade, with a second null check inside the
 * lock against racing first calls.
 */
using PureMVC.Interfaces;
using PureMVC.Patterns;

public class Facadex : Facade {
	
	public static IFacade Instance{
		get{
			if(m_instance==null){
				lock(m_staticSyncRoot){
                    if(m_instance==null)
                        m_instance = new Facadex();
				}
			}
			return m_instance;
		}
	}
}

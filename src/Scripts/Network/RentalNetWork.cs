/*
 * Fetches the rental list and keeps the last reply in a static field, so all instances see the
 * same data.
 */
using UnityEngine;

public class RentalNetWork {
	
	private static NwCmdRentalList.OutParam m_RentalListDATA;
	
	public NwCmdRentalList.OutParam M_RentalListDATA { get { return m_RentalListDATA;} }
	
	public RentalNetWork(){
	}
	
	public void StartNwCmd_RentalList(NetworkManager.CompletedDelegate del)
	{
		var cmd = new NwCmdRentalList ();
		SingletonMonoBehaviour<NetworkManager>.Instance.Request (cmd, delegate (NetworkManager.Result result) 
		{
			if (result.Error == NetworkError.NoError) 
			{
				m_RentalListDATA = new NwCmdRentalList.OutParam();
				m_RentalListDATA = cmd.outParam;
			} else {
				//error
			}
			if (del != null) {
				del(result);
			}
		});
	}
	
	/// <summary>
	/// Stores the reply of an already completed command without sending a request.
	/// </summary>
	public void ResumeNwCmd_RentalList(NwCmdRentalList cmd)
	{
		m_RentalListDATA = cmd.outParam ; 
	}
}

using UnityEngine;
using System.Collections.Generic;

[ExecuteInEditMode()]
[AddComponentMenu("Tower Defence/Other/Marshrut")]
public class MarshrutMaster : MonoBehaviour {
	private static MarshrutMaster thisComponent;

	public static MarshrutMaster i{
		get{
			if(thisComponent == null)
				thisComponent = FindObjectOfType<MarshrutMaster>();
			return thisComponent;
		}
		set{thisComponent = value;}
	}
	public Marshut[] arrMarshruts = new Marshut[0];//Массив всех маршрутов. 

	public Vector3[][] arrayPointsMarshrut;//Массив всех маршрутов. 
	public bool synchronizationWithRoads = true;//включена ли синхронизация с дорогами. 



	void Awake () {
		for (int i = 0; i < arrMarshruts.Length; i++)
		{
			// The point transforms are read once here; moving them later does not change
			// _arrayPoints.
			arrMarshruts[i].ConverTransformToVector3Array();//сразу при сборки превращаем все объекты в массивы векторов позиции. 
		}
	}

	/// <summary>
	/// Picks the route whose first point is nearest. If there are no routes, an empty route is
	/// returned.
	/// </summary>
	public static Marshut GetBestMarshrut(Vector3 position){ 
		//накидываем какой-то первый попавшийся паттерн. 
		Marshut bestMarshrut = new Marshut();
		//начинаем проверять все марштруты и ищем тот который на смом близком расстояние. 
		for (int i = 0; i < MarshrutMaster.i.arrMarshruts.Length; i++) {
            if ( bestMarshrut.arrayPoints.Length>0 )
            {
                if ( Vector3.Distance(position, MarshrutMaster.i.arrMarshruts[i].arrayPoints[0].position) < Vector3.Distance(position, bestMarshrut.arrayPoints[0].position) )
				{
					bestMarshrut = MarshrutMaster.i.arrMarshruts[i]; //прировняем маршрут на тот более правельный. 
				}
			}
			else
			{
				bestMarshrut = MarshrutMaster.i.arrMarshruts[i];
			}
		}
		//после всего возващаем найденый маршрут. 
		return bestMarshrut;
	}
	/// <summary>
	/// Searches every point of every route. outindexPoint is the nearest point within the returned
	/// route; with no routes, the index 0 lookup throws.
	/// </summary>
	public static Vector3[] GetBestPatch(Vector3 now_position, out int outindexPoint){ //Функция которая определяет ближайший маршрут. 

		//индекс точки outindexPoint.  Поиск того с какой мы стоим. 
		int indexBestMarsurt = 0;
		int indexPoint = 0;//Индекс ближайщей точки
		float distanceNearest = 999999;

		for(int i = 0;i < MarshrutMaster.i.arrMarshruts.Length;i ++){
			for(int j = 0;j < MarshrutMaster.i.arrMarshruts[i].arrayPoints.Length;j++){	
				float distance = Vector3.Distance(now_position,MarshrutMaster.i.arrMarshruts[i].arrayPoints[j].position);
				if(distance<distanceNearest){
					indexBestMarsurt = i;
					indexPoint = j;
					distanceNearest = distance;
				}
			}
		}
		outindexPoint = indexPoint;

        // Returns the cached positions, so this must be called after Awake has converted them.
        return MarshrutMaster.i.arrMarshruts[indexBestMarsurt]._arrayPoints; // получаем все точки, которые могут идти, если враг пошел по другому пути.
	}

	//синхронизируем маршруты с дорогами. 
	[ContextMenu("GetMarshrutsForRoads")]
	void GetMarshrutsFromRoads(){//удаляем все объекты, в поле "Marshrut", и собираем новые по правилу. 
		// Deletes every child of this object, not just the route containers, before rebuilding one
		// route per Road.
		while (gameObject.transform.childCount!=0) {
			DestroyImmediate(this.gameObject.transform.GetChild(0).gameObject);
		}
		
		List<Marshut> newArrMarshruts = new List<Marshut>();//создаем новый массив маршрутов для будующей синхронизации. 

		Road[] roads = (Road[])FindObjectsOfType(typeof(Road));//находим все дороги на сцене. 
		int curNumMarshrut = -1;
		foreach (Road curRoad in roads) {
			curNumMarshrut++;
			lastObjectparent = new GameObject("Marshrut - " + curNumMarshrut);//созадем контейнер.
			lastObjectparent.transform.parent = transform;
			newArrMarshruts.Add(new Marshut(curRoad.points,lastObjectparent.transform));//добавляем новый маршрут в массив. 
		}

		arrMarshruts = newArrMarshruts.ToArray();//забиваем полученный массив в наш. 
	}

	
	//Функция OnDrawGizmosSelected - отображает нам в редакторе лузурируемую 
	void OnDrawGizmosSelected (){
		foreach(Marshut curMarshrut in arrMarshruts){
			for (int i = 0; i < curMarshrut.arrayPoints.Length-1; i++)
			{
				Gizmos.color = curMarshrut.colorLine;
				Gizmos.DrawLine(curMarshrut.arrayPoints[i].position,curMarshrut.arrayPoints[i+1].position);
			}

			for (int i = 0; i < curMarshrut.arrayPoints.Length; i++)
			{
				Gizmos.color = Color.red;
				Gizmos.DrawSphere(curMarshrut.arrayPoints[i].position,0.2f);
			}
		}
	}

	GameObject lastObjectparent;

}

[System.Serializable]
public class Marshut{
	public Color colorLine;//нужно для раскраски. 
	public Vector3[] _arrayPoints;
	public bool isReal = true;

	public Marshut(){
		colorLine = Color.green;
		arrayPoints = new Transform[0];
	}

	public Marshut(List<Vector3> newPoints, Transform parent){//вызывается тогда когда мы синхронизируемся с дорогами. 
		colorLine = Color.green;
		arrayPoints = new Transform[newPoints.Count];
		for (int i = 0; i < arrayPoints.Length; i++) {
			arrayPoints[i] = new GameObject("pointMarsrut - " + i).transform;
			arrayPoints[i].position = newPoints[i];
			arrayPoints[i].parent = parent;
		}
	}
	/// <summary>
	/// The parent argument is not used; the array is copied but the transforms inside are shared.
	/// </summary>
	public Marshut(Transform[] newPoints, Transform parent){
		colorLine = Color.green;
		this.arrayPoints = new Transform[newPoints.Length];
		newPoints.CopyTo(this.arrayPoints,0);
	}

	public void DrawMarshrut(){//когда включили режим выбора маршрута - каждый маршрут рисуется, чтоюбы лучше было видно. 
		for (int i = 0; i < arrayPoints.Length-1; i++){
			Debug.DrawLine(arrayPoints[i].position,arrayPoints[i+1].position,colorLine);
		}
	}

    public Transform[] arrayPoints = new Transform[0];//массив точек из которых состоит маршрут. 

    //функции ниже нужны только для оптимизации при призывали миньонов. 
	public Vector3[] GetPointsPatch(){
		return _arrayPoints;
	}

	public void ConverTransformToVector3Array(){
		Vector3[] newArr = new Vector3[arrayPoints.Length];
		for (int i = 0; i < arrayPoints.Length; i++) {
			newArr[i] = arrayPoints[i].position;
		}
		_arrayPoints = newArr;
	}


	/// <summary>
	/// Returns the points in reverse order, built from live transform positions rather than from
	/// the cache.
	/// </summary>
	public Vector3[] GetInvertPointsPatch(){
		Vector3[] newArr = new Vector3[arrayPoints.Length];
		for (int i = 0; i < arrayPoints.Length; i++) {
			newArr[DigMetods.Upend(i,(arrayPoints.Length-1))] = arrayPoints[i].position;
		}
		return newArr;
	}
}

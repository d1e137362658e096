using UnityEngine;
using System.Collections.Generic;
using System;

/// <summary>
/// Resposible to control the level (spawn NPC in level, spawn cars, define timers, etc). You can set the maximum number of NPCs and cars to be spawned
/// using the MaxCitizensInSceneNumber and MaxCarsInSceneNumber. Also, the area to be spawned is defined by the location of the paths (carPaths and citizenPaths).
/// 
/// Cars and NPCs live around 250 units away from Dexter. When they get to this distance, the level manager deactivate them and put on the unactive list (_carsInactiveOnScene and _citizensInactivesOnScene),
/// i.e, it removes one car or citizen from the scene to get one that is closer to Dexter. So, as soon Dexter gets closer to its unactive list, the unactive objects are re-activated.
/// 
/// </summary>

public class LevelManager : MonoBehaviour
{
    #region Public properties -----------------------------------------------------
    /// <summary>
    /// Maximum distance that an NPC or a car get from dexter. When get more far, it will be deactivated.
    /// </summary>
    private const float MaxDistanceToUpdateFromDexter = 250f;

    /// <summary>
    /// The place where the citizens and cars should be after they are deactivated from scene.
    /// </summary>
    public Transform holdPosition;

    /// <summary>
    /// The maximum number of cars allowed in scene.
    /// </summary>
    private int MaxCarsInSceneNumber = 5;

    /// <summary>
    /// The maximum number of NPCs allowed in scene.
    /// </summary>
    private int MaxCitizensInSceneNumber = 20;

    /// <summary>
    /// The array pf cars prefabs that should exist in the scene.
    /// </summary>
    public GameObject[] carsPrefab;

    /// <summary>
    /// Level paths for the cars to spawn.
    /// </summary>
    public Paths[] carPaths;

    /// <summary>
    /// The array pf citizens prefabs that should exist in the scene.
    /// </summary>
    public GameObject[] citizensPrefab;

    /// <summary>
    /// Level paths for the citizens to spawn.
    /// </summary>
    public Paths[] citizenPaths;

    /// <summary>
    /// Semaphore in the level.
    /// </summary>
    public TrafficLightManager[] trafficLightManagers;

    /// <summary>
    /// Interactive
    /// </summary>
    public LocationManager locationManager;
    public InteractiveObjectManager interactiveManager;
    public TreasureManager treasureManager;

    #endregion -----------------------------------------------------

    #region Private properties -----------------------------------------------------

    /// <summary>
    /// The car in scene list.
    /// </summary>
    private List<CarBehaviour> _carsInScene;

    /// <summary>
    /// The citizen in scene list.
    /// </summary>
    private List<NPCManager> _citizensInScene;

    /// <summary>
    /// The inactive cars on scene list.
    /// </summary>
    private List<CarBehaviour> _carsInactiveOnScene;

    /// <summary>
    /// The inactives citizens on scene list.
    /// </summary>
    private List<NPCManager> _citizensInactivesOnScene;

    /// <summary>
    /// Used to prevent the same level manager to used twice.
    /// </summary>
    private List<int> _carSpawnController;

    /// <summary>
    /// Used to prevent the same level manager to used twice.
    /// </summary>
    private List<int> _citizenSpawnController;

    /// <summary>
    /// Used in level to know the distance.
    /// </summary>
    private DexterManager _dexterManager;
    #endregion -----------------------------------------------------

    /// <summary>
    /// These are raised for both interactive objects and treasures, because both managers forward
    /// into the same three events.
    /// </summary>
    public event Action<InteractiveObject> OnDexterEnterInteractive;
    public event Action<InteractiveObject> OnDexterExitInteractive;
    public event Action<InteractiveObject> OnDexterUseInteractive;

    #region Methods -----------------------------------------------------

    #region Private methods -----------------------------------------------------

    /// <summary>
    /// Initializer method.
    /// </summary>
    /// <param name="dexterManager">Dexter Manager.</param>
    public void AInitialize(DexterManager dexterManager)
    {
        _dexterManager = dexterManager;
        _carsInScene = new List<CarBehaviour>();
        _citizensInScene = new List<NPCManager>();

        _carSpawnController = new List<int>();
        _citizenSpawnController = new List<int>();

        foreach (TrafficLightManager trafficLight in trafficLightManagers)
            trafficLight.AInitialize();

        // The null check is needed because a C# event is null while nothing subscribes to it.
        interactiveManager.OnDexterEnter += (iObj) => { if (OnDexterEnterInteractive != null) OnDexterEnterInteractive(iObj); };
        interactiveManager.OnDexterExit += (iObj) => { if (OnDexterExitInteractive != null) OnDexterExitInteractive(iObj); };
        interactiveManager.OnDexterUse += (iObj) => { if (OnDexterUseInteractive != null) OnDexterUseInteractive(iObj); };
        interactiveManager.AInitialize();

        // Paths are processed once here, and the ProcessedPath constructor also links each node to
        // its neighbours, which spawned cars rely on through nodeAfterMe.
        _processedPathsCars = new List<ProcessedPath>();
        foreach (Paths p in carPaths)
            _processedPathsCars.Add(new ProcessedPath(p));

        _processedPathsCitizens = new List<ProcessedPath>();
        foreach (Paths p in citizenPaths)
            _processedPathsCitizens.Add(new ProcessedPath(p));

        locationManager.AInitialize();

        treasureManager.AInitialize();
        treasureManager.onDexterUse += (iObj) => { if (OnDexterUseInteractive != null) OnDexterUseInteractive(iObj); };
        treasureManager.onDexterLeave += (iObj) => { if (OnDexterExitInteractive != null) OnDexterExitInteractive(iObj); };
        treasureManager.onDexterEnter += (iObj) => { if (OnDexterEnterInteractive != null) OnDexterEnterInteractive(iObj); };

        //Cars pools
        _carsInactiveOnScene = new List<CarBehaviour>();
        _citizensInactivesOnScene = new List<NPCManager>();

        //At the beginning instantiate in center of the world
        for (int i = 0; i <= MaxCarsInSceneNumber; i++)
        {
            // The loop bound above is inclusive, so the pool holds MaxCarsInSceneNumber + 1 cars
            // (6 with the default of 5), while SpawnCarManager keeps at most MaxCarsInSceneNumber
            // in _carsInScene.
            var c =
                (GameObject)Instantiate(carsPrefab[UnityEngine.Random.Range(0, carsPrefab.Length)], holdPosition.position,
                                        Quaternion.Euler(new Vector3(0, 0, 0)));

            var car = c.GetComponent<CarBehaviour>();
            car.AInitialize(_dexterManager);

            // A finished car goes back to the inactive pool and is parked at holdPosition, so
            // SpawnCarManager can reuse it.
            car.onFinished += () =>
            {
                _carsInScene.Remove(car);
                _carsInactiveOnScene.Add(car);
                car.transform.position = holdPosition.position;
            };
            car.gameObject.SetActiveRecursively(false);

            _carsInactiveOnScene.Add(car);
        }

        //To start with citizens there
        for (int i = 0; i <= MaxCitizensInSceneNumber; i++)
        {
            // The same inclusive bound applies here, so 21 citizens are pooled with the default of
            // 20.
            var c = (GameObject)Instantiate(citizensPrefab[UnityEngine.Random.Range(0, citizensPrefab.Length)], holdPosition.position, Quaternion.Euler(new Vector3(0, 0, 0)));
            var npc = c.GetComponent<NPCManager>();
            // citizenPaths must hold at least one path, and the real path is assigned through
            // pathToFollow when the citizen is spawned.
            npc.AInitialize(citizenPaths[0]);

            npc.onDeactivated += () =>
                                     {
                                         _citizensInScene.Remove(npc);
                                         _citizensInactivesOnScene.Add(npc);
                                         npc.transform.position = holdPosition.position;
                                     };
            npc.gameObject.SetActiveRecursively(false);
            _citizensInactivesOnScene.Add(npc);
        }
    }

    /// <summary>
    /// Spawned objects only spawn when Dexter is away and its on Billboard visibility (outside screen) to prevent lack of persistence on scene.
    /// You can see that, on the cars and the citizen method, a lot of seconds are spent, in a such way as it would be immediatly noticeable, but should have a limit.
    /// </summary>
    private bool ValidateNodule(Transform nodule)
    {
        // A candidate node is rejected if any citizen, car or traffic-light object is within 10
        // units, so spawns don't overlap.
        Collider[] nearObjects = Physics.OverlapSphere(nodule.position, 10f);
        foreach (Collider col in nearObjects)
        {
            if (col.tag == "Civilian" || col.tag == "Car" || col.tag == "CarSemaphore" || col.tag == "CivilianSemaphore")
                return false;
        }

        // A positive z means the node is in front of the camera, and then it is accepted only when
        // Dexter is more than 80 units away. A node behind the camera is always accepted, whatever
        // the distance.
        if (Camera.mainCamera.WorldToScreenPoint(nodule.position).z > 0f)
        {
            // Without a DexterManager instance, a node in front of the camera is never accepted.
            if (DexterManager.instance != null && Vector3.Distance(DexterManager.instance.transform.position, nodule.position) > 80f)
                return true;
        }
        else return true;

        return false;
    }

    /// <summary>
    /// Update method.
    /// </summary>
    public void AUpdate()
    {
        ManageCars();
        ManageCitizens();
        ManageSemaphores();
        interactiveManager.AUpdate();
        treasureManager.AUpdate();
        SpawnCitizenManager();
        SpawnCarManager();
    }

    /// <summary>
    /// FixedUpdate.
    /// </summary>
    public void AFixedUpdate()
    {
        interactiveManager.AFixedUpdate();
    }

    /// <summary>
    /// Manages the semaphores.
    /// </summary>

    private void ManageSemaphores()
    {
        foreach (TrafficLightManager trafficLight in trafficLightManagers)
            trafficLight.AUpdate();
    }


    private enum PathType
    {
        CarPath,
        CitizenPath
    }

    public class ProcessedPath
    {
        public Paths path;
        private Vector3 _central;
        private List<Vector3> _selectedNodules;

        public ProcessedPath(Paths p_path)
        {
            Vector3 average;
            average = new Vector3();

            // The centre is the plain average of node positions, and GetDistance measures from
            // this point, not from the nearest node.
            foreach (Transform node in p_path.pathNodes)
                average += node.transform.position;

            average = average / (float)p_path.pathNodes.Length;
            _central = average;

            // This is 30% of the node count, truncated: 10 nodes give 3 positions, and 3 nodes
            // give none.
            int percentage = (int)((float)p_path.pathNodes.Length * 0.3f);
            _selectedNodules = new List<Vector3>();

            for (int a = 0; a < percentage; a++)
            {
                int random = UnityEngine.Random.Range(0, p_path.pathNodes.Length);
                // It redraws until the position is new, so the selected positions are distinct.
                while (_selectedNodules.Contains(p_path.pathNodes[random].transform.position))
                    random = UnityEngine.Random.Range(0, p_path.pathNodes.Length);

                _selectedNodules.Add(p_path.pathNodes[random].transform.position);
            }

            // This links the nodes into a closed ring: each node faces the next and points to it,
            // the last wraps to node 0, and node 0's nodeBeforeMe is the last node.
            for (int a = 0; a < p_path.pathNodes.Length; a++)
            {
                if (a != p_path.pathNodes.Length - 1)
                {
                    p_path.pathNodes[a].LookAt(p_path.pathNodes[a + 1].position);
                    p_path.pathNodes[a].GetComponent<PathsNode>().nodeAfterMe = p_path.pathNodes[a + 1];

                    if (a == 0)
                        p_path.pathNodes[a].GetComponent<PathsNode>().nodeBeforeMe = p_path.pathNodes[p_path.pathNodes.Length - 1];
                    else
                        p_path.pathNodes[a].GetComponent<PathsNode>().nodeBeforeMe = p_path.pathNodes[a - 1];

                }
                else
                {
                    p_path.pathNodes[a].LookAt(p_path.pathNodes[0].position);
                    p_path.pathNodes[a].GetComponent<PathsNode>().nodeAfterMe = p_path.pathNodes[0];
                    // This reads pathNodes[a - 1], so a path needs at least two nodes.
                    p_path.pathNodes[a].GetComponent<PathsNode>().nodeBeforeMe = p_path.pathNodes[a - 1];
                }
            }



            path = p_path;
        }

        public float GetDistance(Vector3 position)
        {
            float distance = Vector3.Distance(position, _central);
            return distance;
        }

        /// <summary>
        /// It builds a shuffled copy and hands it back through ref, replacing the caller's list.
        /// Each index is drawn once from usedIndex, so every path appears exactly once.
        /// </summary>
        public static void RandomSortList(ref List<ProcessedPath> list)
        {
            var newList = new List<ProcessedPath>();
            var usedIndex = new List<int>();

            for (var i = 0; i < list.Count; i++)
                usedIndex.Add(i);

            for (var i = 0; i < list.Count; i++)
            {
                var index = UnityEngine.Random.Range(0, usedIndex.Count);
                newList.Add(list[usedIndex[index]]);
                // Removing by value works here because usedIndex holds distinct values.
                usedIndex.Remove(usedIndex[index]);
            }

            list = newList;
        }
    }

    private List<ProcessedPath> _processedPathsCars;
    private List<ProcessedPath> _processedPathsCitizens;

    /// <summary>
    /// Manage the new spot. Picks a random path of the given type close enough to Dexter.
    /// </summary>
    private Paths ManageNewSpot(int max, List<int> toCheck, PathType type)
    {
        // The shuffle makes each call start from a different path, so spawns spread over all
        // in-range paths. It returns null when no path centre is within
        // MaxDistanceToUpdateFromDexter of Dexter.
        if (type == PathType.CitizenPath)
        {
            ProcessedPath.RandomSortList(ref _processedPathsCitizens);
            foreach (ProcessedPath p in _processedPathsCitizens)
            {
                if (p.GetDistance(_dexterManager.transform.position) < MaxDistanceToUpdateFromDexter) return p.path;
            }

        }
        else
        {
            ProcessedPath.RandomSortList(ref _processedPathsCars);

            foreach (ProcessedPath p in _processedPathsCars)
            {
                if (p.GetDistance(_dexterManager.transform.position) < MaxDistanceToUpdateFromDexter) return p.path;
            }

        }

        return null;
    }

    /// <summary>
    /// Manager the spawns of the citizen. Create new cars and citizens with the filter (VE).
    /// </summary>
    private void SpawnCitizenManager()
    {
        // At most one citizen is spawned per frame, and only while a pooled one is available.
        if (_citizensInScene.Count < MaxCitizensInSceneNumber)
        {
            if (_citizensInactivesOnScene.Count > 0)
            {
                Paths pathTemp = ManageNewSpot(citizenPaths.Length, _citizenSpawnController, PathType.CitizenPath);

                if (pathTemp != null)
                {
                    // The int overload of Random.Range excludes its upper bound, so the first and
                    // last nodes are never picked: with 6 nodes the index is 1 to 4.
                    int random = UnityEngine.Random.Range(1, pathTemp.pathNodes.Length - 1);

                    //Limitation for a more stable scene
                    if (ValidateNodule(pathTemp.pathNodes[random]))
                    {
                        // The first pooled citizen is reused, and copying the node's y rotation
                        // orients it along the path, since ProcessedPath turned each node toward
                        // the next.
                        NPCManager citizen = _citizensInactivesOnScene[0];
                        _citizensInactivesOnScene.Remove(citizen);
                        citizen.transform.position = pathTemp.pathNodes[random].position;
                        citizen.transform.eulerAngles = AVector3.SetVar(citizen.transform.eulerAngles, 'y', pathTemp.pathNodes[random].eulerAngles.y);
                        citizen.gameObject.SetActiveRecursively(true);
                        citizen.pathToFollow = pathTemp;
                        // The walk behaviour starts from the spawn node instead of the start of
                        // the path.
                        citizen.GetBehaviour(NPCBehaviourType.Walking).GetComponent<NPCWalkBehaviour>().currentNode = random;
                        citizen.GenerateAppearance();
                        _citizensInScene.Add(citizen);
                    }
                }
            }
        }
    }


    /// <summary>
    /// Manages the citizens.
    /// </summary>
    private void ManageCitizens()
    {
        // Destroyed citizens compare equal to null in Unity, so they are dropped before being
        // accessed.
        _citizensInScene.RemoveAll(citizen => citizen == null);
        var removeList = new List<NPCManager>();

        foreach (NPCManager citizen in _citizensInScene)
        {
            // Citizens in range but not visible keep their slot and are simply not updated this
            // frame.
            if (Vector3.Distance(citizen.transform.position, _dexterManager.transform.position) < MaxDistanceToUpdateFromDexter)
            {
                if (citizen.rendererSkin.isVisible)
                    citizen.AUpdate();
            }

            else removeList.Add(citizen);
        }

        // Deactivation waits until after the foreach, so nothing changes _citizensInScene while it
        // is being enumerated.
        while (removeList.Count > 0)
        {
            NPCManager temp = removeList[0];
            removeList.Remove(temp);
            temp.Deactive();
        }
    }

    /// <summary>
    /// Manager the spawns of the cars. Create new cars and citizens with the filter (VE).
    /// </summary>
    private void SpawnCarManager()
    {
        // Cars follow the same one-per-frame rule as SpawnCitizenManager.
        if (_carsInScene.Count < MaxCarsInSceneNumber)
        {
            if (_carsInactiveOnScene.Count > 0)
            {
                Paths pathTemp = ManageNewSpot(carPaths.Length, _carSpawnController, PathType.CarPath);

                if (pathTemp != null)
                {
                    int random = UnityEngine.Random.Range(1, pathTemp.pathNodes.Length - 1);
                    //Limitation for a more stable scene
                    if (ValidateNodule(pathTemp.pathNodes[random]))
                    {
                        Vector3 pos = pathTemp.pathNodes[random].position;
                        CarBehaviour car = _carsInactiveOnScene[0];
                        _carsInactiveOnScene.Remove(car);
                        // The NavMeshAgent is disabled while the car is moved so the agent doesn't
                        // override the new position, and it is enabled again once the car is
                        // placed.
                        car.navMeshAgent.enabled = false;
                        car.transform.position = pos;
                        car.transform.eulerAngles = AVector3.SetVar(car.transform.eulerAngles, 'y', pathTemp.pathNodes[random].eulerAngles.y);
                        car.gameObject.SetActiveRecursively(true);
                        car.SetAppearance();
                        // The car starts heading to the node after its spawn node.
                        car.currentNodeScript = pathTemp.pathNodes[random].GetComponent<PathsNode>().nodeAfterMe.GetComponent<PathsNode>();
                        car.navMeshAgent.enabled = true;
                        car.pathToFollow = pathTemp;

                        _carsInScene.Add(car);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Manages when a car should go outside the limit and should be deactivated.
    /// </summary>

    private void ManageCars()
    {
        _carsInScene.RemoveAll(cars => cars == null);
        var removeList = new List<CarBehaviour>();

        for (var i = 0; i < _carsInScene.Count; i++)
        {
            // Unlike citizens, every car is updated each frame, visible or not, before the range
            // check.
            _carsInScene[i].AUpdate();

            // Cars leave at 250 units or more, the same cut-off citizens get from their strict
            // below-250 test.
            if (Vector3.Distance(_carsInScene[i].transform.position, _dexterManager.transform.position) >=
                MaxDistanceToUpdateFromDexter)
            {
                removeList.Add(_carsInScene[i]);
            }
        }

        while (removeList.Count > 0)
        {
            CarBehaviour temp = removeList[0];
            removeList.Remove(temp);
            temp.Deactive();
        }
    }

    #endregion -----------------------------------------------------

    #region Public methods -----------------------------------------------------

    /// <summary>
    /// Gets the location object.
    /// </summary>
    /// <returns>The location object attached to the LocationType.</returns>
    /// <param name="locationType">LocationType.</param>
    public LocationEntrance GetLocationEntranceData(LocationType locationType)
    {
        return locationManager.GetLocation(locationType);
    }
    #endregion -----------------------------------------------------
    #endregion -----------------------------------------------------
}

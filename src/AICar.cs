/*
 * Drives a computer-controlled car along the scene's WayPoint objects using four wheel colliders.
 * Awake collects the waypoints sorted by x and targets the first one not behind the car. Each
 * physics step, NavigateTowardsWaypoint turns the current target into steer and throttle inputs,
 * and FixedUpdate turns those into motor torque, steer angle and a gear chosen by ShiftGears. A
 * delayed check moves a car that has barely moved back onto a waypoint through SetBack, which
 * shares waypoint bookkeeping with GameControl. StopCar ends driving once the last waypoint is
 * passed or when it is called from outside.
 */
using System.Collections;
using System.Linq;
using UnityEngine;

public class AICar : MonoBehaviour
{
    public GameObject playerCar;

    public WheelCollider FrontLeftWheel;
    public WheelCollider FrontRightWheel;
    public WheelCollider RearLeftWheel;
    public WheelCollider RearRightWheel;
    public GameControl gameControl;

    float speed;
    int gear;

    public Transform centerOfMass;
    public float vehicleCenterOfMass;

    public float[] GearRatio;
    public int CurrentGear;

    public float maxEngineTorque;
    public float BrakePower;
    public float MaxEngineRPM = 3000f;
    public float MinEngineRPM = 1000f;
    private float EngineRPM;

    public float steeringSharpness = 12f;

    public Transform[] waypoints;
    public int currentWaypoint;
    float inputSteer;
    float inputTorque;
    public float downForceFactor;
    public float speedFactor;
    public float distanceToPassWaypoint;
    int saveWaypoint;
    public bool canMove;
    public bool hitsPlayerCar;

    SoundManager soundManager;
    public AudioSource crashSound;

    public int aiCarNumber;
    public int aiCarTrack;
    public bool carCanDrive;

    void Awake()
    {
        carCanDrive = true;
        gameControl = FindObjectOfType<GameControl>();
        soundManager = FindObjectOfType<SoundManager>();

        // Only the height of the centerOfMass marker is used; x and z are set to zero in the
        // body's local space.
        rigidbody.centerOfMass = new Vector3(0f, centerOfMass.localPosition.y, 0f);

        GetWaypoints();

        canMove = true;

        StartCoroutine(StartAudio());
    }

    void Start()
    {
        
    }

    IEnumerator StartAudio()
    {
        yield return new WaitForSeconds(0.1f);
        audio.Play();
    }

    bool AllWheelsOnGround()
    {
        if (FrontLeftWheel.isGrounded && FrontRightWheel.isGrounded && RearLeftWheel.isGrounded && RearRightWheel.isGrounded)
            return true;
        return false;
    }

    void MoveWheelsOnGround()
    {
        if (canMove)
        {
            // Inputs are only recomputed while all four wheels touch the ground; in the air,
            // FixedUpdate keeps applying the last inputSteer and inputTorque.
            if (AllWheelsOnGround())
            {
                NavigateTowardsWaypoint();
            }
        }
    }

    void SetCurrentWaypoint(int wp)
    {
        currentWaypoint = wp;
    }

    void OnTriggerEnter(Collider col)
    {
        if (col.gameObject.tag == "AI" || col.gameObject.tag == "PlayerCar")
            crashSound.Play();
    }

    void FixedUpdate()
    {
        if (carCanDrive)
        {
            MoveWheelsOnGround();
            // A new check starts every physics step, so several run at once, each comparing the
            // position it recorded with the position 1.5 seconds later.
            StartCoroutine(CheckIfCarIsFlipped());

            // Downforce grows linearly with speed, and drag is speed divided by speedFactor; for
            // example, 20 m/s with a speedFactor of 100 gives a drag of 0.2.
            rigidbody.AddForce(-transform.up * rigidbody.velocity.magnitude * downForceFactor);
            rigidbody.drag = rigidbody.velocity.magnitude / speedFactor;

            // Engine RPM is the mean front-wheel rpm scaled by the current gear's ratio; for
            // example, wheels at 500 and 700 rpm with a ratio of 2.5 give 1500. It feeds both
            // ShiftGears and the pitch below.
            EngineRPM = (FrontLeftWheel.rpm + FrontRightWheel.rpm) / 2 * GearRatio[CurrentGear];
            ShiftGears();

            // Pitch runs from 1 at rest to a cap of 2; for example, 1500 of 3000 RPM gives 1.5.
            audio.pitch = Mathf.Abs(EngineRPM / MaxEngineRPM) + 1;
            if (audio.pitch > 2f)
                audio.pitch = 2f;

            // Only the front wheels are driven. Dividing by the gear ratio gives less torque in
            // gears with larger ratios, and the result is scaled by the throttle from navigation.
            FrontLeftWheel.motorTorque = (maxEngineTorque / GearRatio[CurrentGear]) * inputTorque;
            FrontRightWheel.motorTorque = (maxEngineTorque / GearRatio[CurrentGear]) * inputTorque;

            FrontLeftWheel.steerAngle = steeringSharpness * inputSteer;
            FrontRightWheel.steerAngle = steeringSharpness * inputSteer;
        }
        // Brakes are applied outside the carCanDrive check, so StopCar's brake power keeps holding
        // the car after driving ends.
        RearLeftWheel.brakeTorque = BrakePower;
        RearRightWheel.brakeTorque = BrakePower;
        FrontRightWheel.brakeTorque = BrakePower;
        FrontLeftWheel.brakeTorque = BrakePower;
    }

    public void SetGear()
    {
        // Speed in km/h (m/s times 3.6, rounded up) picks a gear from 1 to 5: up to 10 is 1, up to
        // 30 is 2, up to 60 is 3, up to 75 is 4, and above 75 is 5.
        speed = Mathf.CeilToInt(rigidbody.velocity.magnitude * 3.6f);
        if (speed == 0)
            gear = 1;
        else if (speed > 0 && speed <= 10)
            gear = 1;
        else if (speed > 10 && speed <= 30)
            gear = 2;
        else if (speed > 30 && speed <= 60)
            gear = 3;
        else if (speed > 60 && speed <= 75)
            gear = 4;
        else if (speed > 75)
            gear = 5;

        // Pitch is the mean wheel rpm divided by 70 per gear, plus 1, capped at 6; for example,
        // 560 rpm in gear 4 gives 560/280 + 1 = 3.
        float pitch = Mathf.Abs((FrontLeftWheel.rpm + FrontRightWheel.rpm) / 2 / (70 * gear)) + 1;
        if (pitch > 6)
            pitch = 6;

        audio.pitch = pitch;
    }

    void Update()
    {
        SetGear();
    }

    void ShiftGears()
    {
        int AppropriateGear;

        // Above the RPM limit, the car takes the first gear index, counting from 0, whose
        // front-left wheel rpm times its ratio falls below MaxEngineRPM; if none does, the gear
        // stays. For example, ratios {4, 3, 2} at 800 rpm: 3200 fails and 2400 passes, so gear 1
        // is chosen.
        if (EngineRPM >= MaxEngineRPM)
        {
            AppropriateGear = CurrentGear;
            for (int i = 0; i < GearRatio.Length; i++)
            {
                if (FrontLeftWheel.rpm * GearRatio[i] < MaxEngineRPM)
                {
                    AppropriateGear = i;
                    break;
                }
            }
            CurrentGear = AppropriateGear;
        }

        // Below the RPM floor, the search runs from the last index down and takes the first ratio
        // that lifts front-left rpm above MinEngineRPM.
        if (EngineRPM <= MinEngineRPM)
        {
            AppropriateGear = CurrentGear;
            for (int j = GearRatio.Length - 1; j >= 0; j--)
            {
                if (FrontLeftWheel.rpm * GearRatio[j] > MinEngineRPM)
                {
                    AppropriateGear = j;
                    break;
                }
            }
            CurrentGear = AppropriateGear;
        }
    }

    void GetWaypoints()
    {
        var objects = FindObjectsOfType<WayPoint>();
        // Waypoints are ordered by ascending world x, so route order is position along the x axis.
        var orderedObjects = objects.OrderBy(waypoint => waypoint.gameObject.transform.position.x).ToArray();

        objects = orderedObjects;

        waypoints = new Transform[objects.Length];

        int counter = 0;

        foreach (var item in objects)
        {
            // Each waypoint with a smaller x than the car adds one to currentWaypoint, so the car
            // starts at the first waypoint not behind it in x, offset by whatever currentWaypoint
            // already held.
            if (item.transform.position.x < this.transform.position.x)
                currentWaypoint += 1;

            waypoints[counter] = item.transform;
            counter++;
        }
    }

    IEnumerator CheckIfCarIsFlipped()
    {
        Vector3 lastPosition = transform.position;

        yield return new WaitForSeconds(1.5f);
        // Moving less than a quarter of the pass distance in 1.5 seconds counts as stuck or
        // flipped, unless StopCar has stopped the car since.
        if (carCanDrive && Vector3.Distance(transform.position, lastPosition) < distanceToPassWaypoint / 4)
        {
            SetBack();
        }

    }

    public void SetBack()
    {
        //set back to get backup
        if (currentWaypoint >= waypoints.Length - 1)
        {
            // At or past the last waypoint the reset starts over from the first one, because the
            // car is then turned to face the waypoint after it.
            currentWaypoint = 0;
        }
        // GameControl may substitute another index here, and after placing the car the index
        // actually used is passed to DeleteWaypointFromList.
        currentWaypoint = gameControl.IsWaypointUsed(currentWaypoint);

        // The car is lifted one unit above the waypoint with its rotation cleared, then turned
        // toward the following waypoint, which becomes its new target.
        transform.position = waypoints[currentWaypoint].transform.position + transform.up * 1f;
        transform.localEulerAngles = Vector3.zero;

        transform.LookAt(waypoints[currentWaypoint + 1]);
        gameControl.DeleteWaypointFromList(currentWaypoint);

        currentWaypoint += 1;
    }

    void NavigateTowardsWaypoint()
    {
        // The target keeps the car's own height, so steering ignores slopes, and its z is shifted
        // by aiCarTrack to give each car its own line beside the waypoints.
        Vector3 RelativeWaypointPosition = transform.InverseTransformPoint(new Vector3(
            waypoints[currentWaypoint].position.x,
            transform.position.y, 
            waypoints[currentWaypoint].position.z + aiCarTrack));

        // inputSteer is the sideways share of the local direction, from -1 to 1. Throttle is cut
        // at 0.7 or more; otherwise it is the forward share minus the turn share. For example,
        // local (3, 0, 4) has magnitude 5 and steer 0.6, giving a throttle of |0.8 - 0.6| = 0.2.
        inputSteer = RelativeWaypointPosition.x / RelativeWaypointPosition.magnitude;
        if (Mathf.Abs(inputSteer) < 0.7f)
            inputTorque = Mathf.Abs(RelativeWaypointPosition.z / RelativeWaypointPosition.magnitude - Mathf.Abs(inputSteer));
        else
            inputTorque = 0;
        Debug.DrawLine(transform.position, waypoints[currentWaypoint].transform.position, Color.green);

        // Coming within distanceToPassWaypoint switches to the next target, and moving past the
        // last index stops the car.
        if (RelativeWaypointPosition.magnitude < distanceToPassWaypoint)
        {
            currentWaypoint += 1;

            if (currentWaypoint >= waypoints.Length)
            {
                StopCar();
            }
        }
    }

    public void StopCar()
    {
        // Stopping enables the velocity limiter and clears carCanDrive, so FixedUpdate skips
        // driving and pending flip checks do nothing. It also sets a brake of 400 and zeroes
        // torque and both RPM limits.
        gameObject.GetComponent<SimpleVelocityLimiter>().enabled = true;
        carCanDrive = false;
        BrakePower = 400;
        maxEngineTorque = 0;
        MinEngineRPM = 0;
        MaxEngineRPM = 0;
    }
}

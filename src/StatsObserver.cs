/// <summary>
/// Attaches OnEntityDestroyed to a room's destroyed-entity event in setRoom and detaches it in
/// removeRoom.
/// </summary>
public class StatsObserver : Controller {

    public void setRoom(Room p_room) {
        p_room.OnRoomDestroyedEntity += OnEntityDestroyed;
    }

    public void removeRoom(Room p_room) {
        p_room.OnRoomDestroyedEntity -= OnEntityDestroyed;
    }

    private void OnEntityDestroyed(Entity p_entity) {

    }
}

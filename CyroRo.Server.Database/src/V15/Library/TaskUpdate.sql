UPDATE TASK
SET TSK_PARENT_ID = @TskParentId, TSK_ORDER = @TskOrder, TSK_NAME = @TskName, TSK_DESCRIPTION = @TskDescription,
TSK_VISIBLE = @TskShortcut, TSK_CONTAINER = @TskContainer
WHERE TSK_ID = @TskId

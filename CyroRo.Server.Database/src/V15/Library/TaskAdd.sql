INSERT INTO TASK (TSK_PARENT_ID, TSK_ORDER, TSK_NAME, TSK_DESCRIPTION, TSK_CREATED, TSK_VISIBLE, TSK_CONTAINER)
VALUES (@TskParentId, @TskOrder, @TskName, @TskDescription, @TskCreated, @TskShortcut, @TskContainer)
